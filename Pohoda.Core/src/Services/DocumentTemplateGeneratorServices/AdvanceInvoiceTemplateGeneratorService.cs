/*
 * Builds advance invoices from document templates on top of the liquidation-aware base generator,
 * then adjusts the result. Items flagged as reverse charge become plain items with no VAT, and the
 * created invoice keeps the Guid of its template in addition to whatever link the base records.
 */
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Services.DocumentTemplateGeneratorServices
{
    public class AdvanceInvoiceTemplateGeneratorService : DocumentWithLiquidationsTemplateGeneratorServiceBase<AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceLiquidation, AdvanceInvoiceFactory, AdvanceInvoiceNumericalSerie>
    {
        protected override async Task<AdvanceInvoice> InstantiateDocumentFromTemplate(DocumentTemplate documentTemplate, DocumentTemplateBusinessPartner documentTemplateBusinessPartner)
        {
            var document = await base.InstantiateDocumentFromTemplate(documentTemplate, documentTemplateBusinessPartner);

            // Only reverse-charge items are changed; all other items keep the VAT settings the
            // base copied from the template.
            foreach (var item in document.Items.Where(x => x.ReverseCharge))
            {
                item.ReverseCharge = false;
                item.PayVAT = false;
                item.RateVAT = 0;
            }

            return document;
        }
        
        protected override void AddLinkToTemplateOnDocument(AdvanceInvoice advanceInvoice, DocumentTemplate documentTemplate)
        {
            base.AddLinkToTemplateOnDocument(advanceInvoice, documentTemplate);
            advanceInvoice.DocumentTemplateGuid = documentTemplate.Guid;
        }
    }
}
