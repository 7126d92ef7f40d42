/*
 * POST that checks a two-factor code for a provider; the reply string becomes the login result's
 * Message.
 */
using ServiceStack;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("/account/verifycode")]
    public class VerifyLoginTwoFactorCodeRequestDto : IReturn<string>, IPost
    {
        public string Code { get; set; }

        public string Provider { get; set; }

        public bool RememberMe { get; set; }
    }
}
