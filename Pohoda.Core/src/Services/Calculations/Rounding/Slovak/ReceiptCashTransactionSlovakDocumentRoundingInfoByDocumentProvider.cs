/*
 * Applies the Slovak cash transaction rounding rules to receipt cash transactions: the
 * payment-date test applies and the payment-type test always passes.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class ReceiptCashTransactionSlovakDocumentRoundingInfoByDocumentProvider : CashTransactionSlovakDocumentRoundingInfoByDocumentProviderBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {

    }
}
