/*
 * Binds the shared liquidation delete flow to issued corrective tax document liquidations and
 * their view model.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class IssuedInvoiceCorrectiveTaxDocumentLiquidationDeleteService : DocumentLiquidationDeleteServiceBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel>
   {
   }
}
