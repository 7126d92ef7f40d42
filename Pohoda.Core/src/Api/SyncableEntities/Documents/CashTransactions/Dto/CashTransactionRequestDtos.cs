/*
 * Put DTOs for cash transactions. There is one for the generic CashTransaction over
 * CashTransactionItem, and one each for the expense and receipt types, each sent to its own path.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions.Dto
{
    #region Put requests

    [Route("/cashtransaction")]
    public class PutCashTransactionRequestDto : PutEntityRequestDtoBase<CashTransaction<CashTransactionItem>>
    {
    }

    [Route("/expensecashtransaction")]
    public class PutExpenseCashTransactionRequestDto : PutEntityRequestDtoBase<ExpenseCashTransaction>
    {
    }

    [Route("/receiptcashtransaction")]
    public class PutReceiptCashTransactionRequestDto : PutEntityRequestDtoBase<ReceiptCashTransaction>
    {
    }
    
    #endregion
}
