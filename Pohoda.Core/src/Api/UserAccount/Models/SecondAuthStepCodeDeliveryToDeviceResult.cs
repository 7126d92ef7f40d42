/*
 * Result returned to callers after a code delivery request, holding the unquoted server message.
 */
namespace Pohoda.Core.Api.UserAccount.Models
{
    public class SecondAuthStepCodeDeliveryToDeviceResult
    {
        public string Message { get; set; }
    }
}
