/*
 * For documents with liquidations, the header copy also sets the due date. It is the document date
 * plus the partner's due-date limit, or plus the template's DateDue when there is no partner or
 * the limit is null. For example, a limit of 14 gives the date plus 14 days; with no partner and a
 * template DateDue of 30, the date plus 30 days.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.EntityService.Services;

namespace Pohoda.Core.Services.DocumentTemplateGeneratorServices
{
    public abstract class DocumentWithLiquidationsTemplateGeneratorServiceBase<TDocument, TDocumentItem, TLiquidation, TDocumentFactory, TNumericalSeries>
        : DocumentTemplateGeneratorServiceBase<TDocument, TDocumentItem, TDocumentFactory, TNumericalSeries>
            where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new()
            where TLiquidation : Liquidation, new()
            where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
            where TNumericalSeries : NumericalSeriesBase, new()
    {
        protected override async Task CopyTemplatePropertyValuesToDocument(TDocument document, DocumentTemplate template, DocumentTemplateBusinessPartner documentTemplateBusinessPartner)
        {
            // Runs first so document.Date is set before the due date is derived from it.
            await base.CopyTemplatePropertyValuesToDocument(document, template, documentTemplateBusinessPartner);
            var dueDateLimit = documentTemplateBusinessPartner is null
                ? (int?)null
                : await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetBusinessPartnerDueDateLimit(documentTemplateBusinessPartner.BusinessPartnerGuid);
            document.DateDue = document.Date.AddDays(dueDateLimit ?? template.DateDue);
        }
    }
}
