/*
 * GET request to the logged-user route, answered with a UserInfo.
 */
using ServiceStack;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("Account/LoggedUser")]
    public class GetLoggedUserRequestDto : IReturn<UserInfo>, IGet
    {
    }
}
