/*
 * Binds the shared liquidation delete flow to advance invoice liquidations and adds nothing of its
 * own.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class AdvanceInvoiceLiquidationDeleteService : DocumentLiquidationDeleteServiceBase<AdvanceInvoiceLiquidation, AdvanceInvoiceLiquidationViewModel>
   {
   }
}
