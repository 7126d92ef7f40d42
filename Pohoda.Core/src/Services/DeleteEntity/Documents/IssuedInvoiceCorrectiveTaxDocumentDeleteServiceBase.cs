/*
 * Delete service for issued corrective tax documents, with the item type fixed to
 * IssuedInvoiceCorrectiveTaxDocumentItem.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentDeleteServiceBase<TDocument, TLiquidation> : IssuedInvoiceDeleteServiceBase<TDocument, IssuedInvoiceCorrectiveTaxDocumentItem, TLiquidation>
        where TDocument : IssuedInvoiceCorrectiveTaxDocumentBase<TLiquidation>, new()
        where TLiquidation: IssuedInvoiceLiquidationBase, new()
    {
        protected override async Task DeleteEntity()
        {
            // Asks DocumentMessageDisplayService for the item template warning for the Delete
            // action. A false result cancels the deletion and base.DeleteEntity is never called.
            bool proceed = await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded(Entity, DocumentActionEnum.Delete);
            if (!proceed) return;
            await base.DeleteEntity();
        }
    }
}
