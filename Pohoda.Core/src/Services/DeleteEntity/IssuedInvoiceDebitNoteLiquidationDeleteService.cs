/*
 * Binds the shared liquidation delete flow to issued debit note liquidations and their view model.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class IssuedInvoiceDebitNoteLiquidationDeleteService : DocumentLiquidationDeleteServiceBase<IssuedInvoiceDebitNoteLiquidation, IssuedInvoiceDebitNoteLiquidationViewModel>
   {
   }
}
