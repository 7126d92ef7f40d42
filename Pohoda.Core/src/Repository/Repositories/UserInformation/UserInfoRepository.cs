/*
 * Repository for UserInfo entities, using only the generic base behavior.
 */
#nullable enable
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories.UserInformation
{
    public class UserInfoRepository : EntityRepositoryBase<UserInfo>
    {
    }
}
