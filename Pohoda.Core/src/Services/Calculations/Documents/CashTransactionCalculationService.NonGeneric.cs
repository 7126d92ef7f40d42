/*
 * Document calculation for cash transactions is supported only when no item is a liquidation item,
 * so a transaction with no items is supported.
 */
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class CashTransactionCalculationService : DocumentCalculationServiceBase<CashTransaction, CashTransactionItem>
    {
        protected override bool IsCalculationSupportedByDocument(CashTransaction document)
        {
            return !document.Items.Any(i => i.IsLiquidationItem);
        }
    }
}
