/*
 * Item factory for expense cash transactions whose VAT setup first checks the template's purchase
 * reverse-charge flag.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    public class ExpenseCashTransactionItemFactory : CashTransactionItemFactory<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        protected override void SetVatType(ExpenseCashTransaction document, ExpenseCashTransactionItem documentItem, ItemTemplate itemTemplate, SellingPrice sellingPrice)
        {
            // A purchase reverse charge wins outright: rate 0, no VAT paid, reverse charge on, and
            // the base VAT rules are skipped.
            if (itemTemplate.PurchaseReverseCharge)
            {
                documentItem.RateVAT = 0;
                documentItem.PayVAT = false;
                documentItem.ReverseCharge = true;

                return;
            }

            base.SetVatType(document, documentItem, itemTemplate, sellingPrice);
        }
    }
}
