/*
 * Grid row for a bank account that adds a default flag, a selected currency code and a display
 * string joining account number and bank code, e.g. "123/0800".
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.Settings
{
    public class BankAccountGridRowViewModel : GridRowViewModelBase<BankAccount>
    {
        public bool IsDefault { get; set; }
        public string AccountNumberWithBankCode => Data.AccountNo + "/" + Data.BankCode;

        public string SelectedCurrencyCode { get; set; }

        public BankAccountGridRowViewModel(BankAccount data) : base(data)
        {
        }
    }
}
