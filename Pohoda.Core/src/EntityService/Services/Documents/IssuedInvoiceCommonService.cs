/*
 * Concrete issued-invoice service closed over the base issued-invoice, item and liquidation types.
 * It turns the related-document display update into a no-op and adds a lookup of an invoice's
 * document type by Guid.
 */
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Constants.Enums;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceCommonService : IssuedInvoiceServiceBase
    <
        IssuedInvoiceBase<IssuedInvoiceItemBase>, 
        IssuedInvoiceItemBase,
        IssuedInvoiceCommonRepository,
        IssuedInvoiceLiquidationBase,
        InvoiceLiquidationRepositoryBase<IssuedInvoiceLiquidationBase>
    >
    {
        /// <summary>
        /// Empty override, so no related-document information is changed on these invoices.
        /// </summary>
        protected override void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<IssuedInvoiceBase<IssuedInvoiceItemBase>> invoices)
        {
        }

        public Task<DocumentTypeEnum> GetInvoiceTypeByGuid(Guid invoiceGuid, CancellationToken token = default)
        {
            // Runs the repository's type lookup through ExecuteAsync and returns its result
            // unchanged.
            return this.ExecuteAsync<DocumentTypeEnum>(()=> Repository.GetInvoiceTypeByGuid(invoiceGuid), token);
        }
    }
}
