/*
 * Binds the generic entity repository base to sale voucher item eKasa records, with no extra
 * behaviour.
 */
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class SaleVoucherItemEkasaRepository : EntityRepositoryBase<SaleVoucherItemEkasa>
    {
        #region Constructors
        public SaleVoucherItemEkasaRepository() { }
        #endregion
    }
}
