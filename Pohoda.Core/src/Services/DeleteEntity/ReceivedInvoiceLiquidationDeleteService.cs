/*
 * Binds the shared liquidation delete flow to received invoice liquidations and adds nothing of
 * its own.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class ReceivedInvoiceLiquidationDeleteService : DocumentLiquidationDeleteServiceBase<ReceivedInvoiceLiquidation, ReceivedInvoiceLiquidationViewModel>
   {
   }
}
