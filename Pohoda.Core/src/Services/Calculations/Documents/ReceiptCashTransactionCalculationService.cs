/*
 * Receipt cash transactions use the shared cash-transaction calculation but are reported as
 * unsupported as soon as any item is a liquidation item.
 */
using System.Linq;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class ReceiptCashTransactionCalculationService : CashTransactionCalculationService<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        protected override bool IsCalculationSupportedByDocument(ReceiptCashTransaction document)
        {
            return !document.Items.Any(i => i.IsLiquidationItem);
        }
    }
}
