/*
 * Binds the liquidation repository base to received invoice liquidations, inheriting its lookups
 * and sums unchanged.
 */
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class ReceivedInvoiceLiquidationRepository : LiquidationRepositoryBase<ReceivedInvoiceLiquidation>
    {
        #region Constructors
        public ReceivedInvoiceLiquidationRepository() { }
        #endregion
    }
}
