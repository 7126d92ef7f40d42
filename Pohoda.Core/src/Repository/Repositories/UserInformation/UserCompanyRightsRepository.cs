/*
 * Finds the rights record for one user in one company and returns the first match, or null when
 * that pair has none.
 */
#nullable enable
using System;
using System.Linq;
using Pohoda.Core.DataModels.Rights;

namespace Pohoda.Core.Repository.Repositories.UserInformation
{
    public class UserCompanyRightsRepository : EntityRepositoryBase<UserCompanyRights>
    {
        public UserCompanyRights? GetUserCompanyRights(Guid userId, Guid companyId)
        {
            return GetQuery().FirstOrDefault(r => r.UserGuid == userId && r.CompanyGuid == companyId);
        }
    }
}
