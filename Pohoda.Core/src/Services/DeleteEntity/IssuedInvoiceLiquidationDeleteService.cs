/*
 * Binds the shared liquidation delete flow to issued invoice liquidations and adds nothing of its
 * own.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class IssuedInvoiceLiquidationDeleteService : DocumentLiquidationDeleteServiceBase<IssuedInvoiceLiquidation, IssuedInvoiceLiquidationViewModel>
   {
   }
}
