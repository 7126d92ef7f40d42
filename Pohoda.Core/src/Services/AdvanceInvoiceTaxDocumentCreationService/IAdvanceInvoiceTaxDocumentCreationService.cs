/*
 * Creates advance invoice tax documents from an advance invoice Guid or from a receipt cash
 * transaction; the cash transaction path has a boolean pre-check and can yield a list.
 */
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.AdvanceInvoiceTaxDocumentCreationService
{
    public interface IAdvanceInvoiceTaxDocumentCreationService
    {
        Task CreateAdvanceInvoiceTaxDocument(Guid advanceInvoiceGuid);
        bool CanCreateAdvanceInvoiceTaxDocumentFromCashTransaction(ReceiptCashTransaction cashTransaction);
        Task<List<AdvanceInvoiceTaxDocument>> CreateAdvanceInvoiceTaxDocumentFromCashTransaction(ReceiptCashTransaction cashTransaction);
    }
}
