/*
 * POST request bodies that carry a cash transaction concept plus the documents to liquidate into
 * it. Two subclasses bind the shared shape to the expense and receipt routes.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions.Dto
{
    /// <summary>
    /// IReturn&lt;TDocument&gt; lets the client read the response as the same document type that
    /// was sent; IPost makes the call a POST.
    /// </summary>
    public class AddDocumentLiquidationsIntoCashTransactionConceptRequestDto<TDocument> : IReturn<TDocument>, IPost
    {
        public TDocument CashTransaction { get; set; }
        public List<LiquidatedDocumentInfo> LiquidationInfos { get; set; }
    }

    [Route("expensecashtransaction/concept/liquidation")]
    public class AddDocumentLiquidationsIntoExpenseCashTransactionConceptRequestDto : AddDocumentLiquidationsIntoCashTransactionConceptRequestDto<ExpenseCashTransaction>
    {
    }

    [Route("receiptcashtransaction/concept/liquidation")]
    public class AddDocumentLiquidationsIntoReceiptCashTransactionConceptRequestDto : AddDocumentLiquidationsIntoCashTransactionConceptRequestDto<ReceiptCashTransaction>
    {
    }
}
