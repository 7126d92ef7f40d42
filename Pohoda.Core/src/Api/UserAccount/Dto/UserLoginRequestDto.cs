/*
 * Login POST with user name, password and RememberMe; the server replies with a plain string.
 */
using ServiceStack;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("/account/login")]
    public class UserLoginRequestDto : IReturn<string>, IPost
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public bool RememberMe { get; set; }
    }
}
