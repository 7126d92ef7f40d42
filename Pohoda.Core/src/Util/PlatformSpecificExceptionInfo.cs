/*
 * Carries a message meant for display to the user.
 */
namespace Pohoda.Core.Util
{
    public class PlatformSpecificExceptionInfo
    {
        public string UserReadableMessage { get; set; }

        public PlatformSpecificExceptionInfo(string userReadableMessage) {
            this.UserReadableMessage = userReadableMessage;
        }
    }
}
