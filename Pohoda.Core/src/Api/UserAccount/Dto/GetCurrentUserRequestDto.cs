/*
 * GET request for current user info; setting IncludeCompanyRoles asks for role data too.
 */
using ServiceStack;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("/account/currentuser")]
    public class GetCurrentUserRequestDto : IReturn<UserInfo>, IGet
    {
        public bool IncludeCompanyRoles { get; set; }
    }
}
