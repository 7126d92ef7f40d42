/*
 * Generic base for issued corrective tax document services, extended by the plain corrective
 * document, credit note and debit note services. It fixes the item type to
 * IssuedInvoiceCorrectiveTaxDocumentItem and turns off the related-document display update. It
 * also lists the numbers of corrective documents whose CorrectedDocumentGuid points to a given
 * issued invoice.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentServiceBase
        <
            TDocument, 
            TRepository,
            TLiquidation, 
            TLiquidationRepository
        >
        : IssuedInvoiceServiceBase
        <
            TDocument,
            IssuedInvoiceCorrectiveTaxDocumentItem,
            TRepository,
            TLiquidation,
            TLiquidationRepository
        >
        where TDocument : IssuedInvoiceCorrectiveTaxDocumentBase, new()
        where TRepository : AccountableDocumentRepositoryBase<TDocument, IssuedInvoiceAgendaFilterModel>, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
        where TLiquidationRepository : InvoiceLiquidationRepositoryBase<TLiquidation>, new()
    {
        /// <summary>
        /// Empty override, so the invoices passed in are left unchanged.
        /// </summary>
        protected override void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<TDocument> invoices)
        {

        }

        /// <summary>
        /// Z faktury získá všechny její opravné daňové doklady (s linkem na tuhle fakturu)
        /// a z nich získá jejich čísla.
        /// </summary>
        public Task<List<string>> GetDocumentNumbersFromIssuedInvoiceCorrectiveTaxDocumentWithLinkToIssuedInvoice(Guid issuedInvoiceGuid, CancellationToken token = default)
        {
            // ToList runs inside the ExecuteAsync delegate, so the query executes there rather
            // than later when the list is read. An invoice with no corrective documents yields an
            // empty list.
            return this.ExecuteAsync(() => 
                Repository
                .GetQuery()
                .Where(x => x.CorrectedDocumentGuid == issuedInvoiceGuid)
                .Select(x => x.DocumentNumber).ToList()
                , token);
        }
    }
}
