/*
 * Logout POST with no fields; the reply is read as a string.
 */
using ServiceStack;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("/account/logout")]
    public class UserLogoutRequestDto : IReturn<string>, IPost
    {
    }
}
