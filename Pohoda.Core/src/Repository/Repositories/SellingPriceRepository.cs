/*
 * Exposes selling prices that are not Suspended and were synchronized successfully.
 */
#nullable enable
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using SQLite;

namespace Pohoda.Core.Repository.Repositories
{
    public class SellingPriceRepository : SyncableEntityRepositoryBase<SellingPrice>
    {
        /// <summary>
        /// Returned as an unexecuted TableQuery, so callers can add further filters or ordering
        /// before it runs.
        /// </summary>
        public TableQuery<SellingPrice> GetValidSellingPricesQuery() =>
            GetQuery()
                .Where(x => x.ValidityType != SellingPriceValidityTypeEnum.Suspended)
                .WhereSuccessfullySynchronized();
    }
}
