/*
 * Looks up sale voucher eKasa records by their own Guid. A null or unmatched id yields the
 * default, because a nullable comparison with null is false.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Linq;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class SaleVoucherEkasaRepository : EntityRepositoryBase<SaleVoucherEkasa>
    {
        #region Queries

        public SaleVoucherEkasa GetSaleVoucherEkasaByEkasaGuid(Guid? eKasaGuid)
        {
            return GetQuery().FirstOrDefault(x => x.Guid == eKasaGuid);
        }
        #endregion
    }
}
