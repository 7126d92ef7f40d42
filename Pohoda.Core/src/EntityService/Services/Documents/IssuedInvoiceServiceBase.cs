/*
 * Shared base for issued invoice services that adds related-document info during loading. The grid
 * load and the single-document load both run the base loading first, then pass the resulting
 * invoices to UpdateInfoIfRelatedDocumentCanBeDisplayed, which each derived service must supply.
 * The generic constraints tie the invoice, item, repository, liquidation and liquidation
 * repository types together.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public abstract class IssuedInvoiceServiceBase<TDocument, TDocumentItem, TDocumentRepository, TLiquidation, TLiquidationRepository>
        : InvoiceServiceBase<TDocument, TDocumentItem, TLiquidation, TDocumentRepository, TLiquidationRepository, IssuedInvoiceAgendaFilterModel>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TDocumentRepository : AccountableDocumentRepositoryBase<TDocument, IssuedInvoiceAgendaFilterModel>, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
        where TLiquidationRepository : InvoiceLiquidationRepositoryBase<TLiquidation>, new()
    {
        /// <summary>
        /// Called with the whole grid list or with a one-element list. It returns nothing, so any
        /// info must be set on the invoices passed in.
        /// </summary>
        protected abstract void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<TDocument> invoices);

        protected override List<TDocument> LoadGridData(IssuedInvoiceAgendaFilterModel queryParams)
        {
            var invoices = base.LoadGridData(queryParams);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(invoices);
            return invoices;
        }

        protected override void ComputeAdditionalDataAfterLoading(TDocument issuedInvoice)
        {
            base.ComputeAdditionalDataAfterLoading(issuedInvoice);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(new List<TDocument> { issuedInvoice });
        }
    }
}
