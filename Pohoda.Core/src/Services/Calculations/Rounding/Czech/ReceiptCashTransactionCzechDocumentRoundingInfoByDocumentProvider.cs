/*
 * Czech rounding provider for receipt cash transactions. It follows the base rules, except that
 * rounding is always copied from the original document.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class ReceiptCashTransactionCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        protected override bool CanCopyRoundingAccordingToPaymentType(ReceiptCashTransaction newDocument,
            ReceiptCashTransaction originalDocument)
        {
            return true;
        }
    }
};
