/*
 * Immutable data passed to OnLogoutSuccess, pairing the OidcClient LogoutResult with a message.
 */
using IdentityModel.OidcClient;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
    public sealed class LorbeVikLogoutResultContext
    {
        #region Properties

        public LogoutResult Result { get; }
        /// <summary>
        /// This is named Message rather than ErrorMessage because it carries a message for a
        /// successful logout.
        /// </summary>
        public string Message { get; }

        #endregion Properties

        #region Constructors

        public LorbeVikLogoutResultContext(LogoutResult result,
            string message)
        {
            Message = message;
            Result = result;
        }

        #endregion Constructors
    }
}
