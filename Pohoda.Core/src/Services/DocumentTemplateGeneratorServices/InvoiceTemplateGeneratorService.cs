/*
 * Generates issued invoices from templates with the inherited behaviour. Each invoice also stores
 * the Guid of the template it came from, via the template-link hook.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using System;

namespace Pohoda.Core.Services.DocumentTemplateGeneratorServices
{
    public class InvoiceTemplateGeneratorService
        : DocumentWithLiquidationsTemplateGeneratorServiceBase<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation, IssuedInvoiceFactory, IssuedInvoiceNumericalSerie>
    {
        protected override void AddLinkToTemplateOnDocument(IssuedInvoice issuedInvoice, DocumentTemplate documentTemplate)
        {
            base.AddLinkToTemplateOnDocument(issuedInvoice, documentTemplate);

            // Set after the base hook, which does nothing.
            issuedInvoice.DocumentTemplateGuid = documentTemplate.Guid;
        }
    }
}
