/*
 * Czech rounding info provider for cash transactions, taking all behavior from the generic Czech
 * base.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class CashTransactionCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<CashTransaction, CashTransactionItem>
    {
    }
}
