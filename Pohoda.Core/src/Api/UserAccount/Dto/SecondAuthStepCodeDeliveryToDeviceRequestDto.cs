/*
 * POST asking the server to send a second-step code through the named Provider.
 */
using ServiceStack;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("/account/sendcode")]
    public class SecondAuthStepCodeDeliveryToDeviceRequestDto : IReturn<string>, IPost
    {
        public string Provider { get; set; }
    }
}
