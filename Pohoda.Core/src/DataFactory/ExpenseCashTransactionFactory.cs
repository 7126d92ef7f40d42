/*
 * Creates expense cash transactions. It takes its text from the company's expense setting, uses
 * ExpenseCashTransactionItemFactory for items, and also copies ReverseCharge when cloning.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Extensions;
using Velsara.Common.Util;
using System.Threading.Tasks;

namespace Pohoda.Core.DataFactory
{
    public class ExpenseCashTransactionFactory : CashTransactionFactory<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        protected override string CashTransactionText
            => App.Session.Company.ExpenseCashTransactionText;

        /// <summary>
        /// Each call returns a new item factory instance.
        /// </summary>
        public override DocumentItemFactory<ExpenseCashTransaction, ExpenseCashTransactionItem> GetItemFactory() => new ExpenseCashTransactionItemFactory();

        protected override async Task<CommonOperationResult> SpecificClone(ExpenseCashTransaction clone, ExpenseCashTransaction originalDocument)
        {
            var baseResult = await base.SpecificClone(clone, originalDocument);
            // A failed base clone is returned as is, and ReverseCharge is not copied.
            if (!baseResult.IsOk)
            {
                return baseResult;
            }

            clone.ReverseCharge = originalDocument.ReverseCharge;

            return baseResult;
        }
    }
}
