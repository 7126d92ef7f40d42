/*
 * Binds the shared liquidation delete flow to issued credit note liquidations and their view
 * model.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class IssuedInvoiceCreditNoteLiquidationDeleteService : DocumentLiquidationDeleteServiceBase<IssuedInvoiceCreditNoteLiquidation, IssuedInvoiceCreditNoteLiquidationViewModel>
   {
   }
}
