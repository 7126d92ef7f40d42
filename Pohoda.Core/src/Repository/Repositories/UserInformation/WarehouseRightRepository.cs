/*
 * Loads, as a materialized list, every warehouse right linked to a given user-company rights
 * record; an id with no matches gives an empty list.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.Rights;

namespace Pohoda.Core.Repository.Repositories.UserInformation
{
    public class WarehouseRightRepository : EntityRepositoryBase<WarehouseRight>
    {
        public List<WarehouseRight> GetWarehouseRights(Guid userCompanyRightsGuid)
        {
            return GetQuery().Where(r => r.UserCompanyRightsGuid == userCompanyRightsGuid).ToList();
        }
    }
}
