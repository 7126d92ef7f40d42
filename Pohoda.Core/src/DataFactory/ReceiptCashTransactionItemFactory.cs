using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>ReceiptCashTransactionItemFactory</c> reprezentuje tovarni tridu vytvarejici instance polozky prijatych hotovostnich prevodu
    ///</summary>        
    public class ReceiptCashTransactionItemFactory : 
        CashTransactionItemFactory<ReceiptCashTransaction, ReceiptCashTransactionItem> { }
}
