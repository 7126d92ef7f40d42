/*
 * Extends the document totals with deposit and withdrawal amounts and a summary balance, and
 * replaces the total-price caption. The overridden TotalPrice keeps its own field and also
 * announces the balance, so every input to the balance notifies it.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class SaleVoucherFilterSummaryModel : DocumentFilterSummaryModel
    {
        /// <summary>
        /// Members that read TotalPrice go through the virtual property, so TotalPriceWithoutVat
        /// uses this field rather than the base one.
        /// </summary>
        new private decimal totalPrice;
        public override decimal TotalPrice
        {
            get => this.totalPrice;
            set
            {
                if (this.totalPrice == value)
                    return;
                this.totalPrice = value;
                this.RaisePropertyChanged(nameof(TotalPrice));
                this.RaisePropertyChanged(nameof(TotalPriceWithoutVat));
                this.RaisePropertyChanged(nameof(TotalAmountSummary));
            }
        }
        private decimal totalAmountDeposit;
        public decimal TotalAmountDeposit
        {
            get => this.totalAmountDeposit;
            set
            {
                if (this.totalAmountDeposit == value)
                    return;
                this.totalAmountDeposit = value;
                this.RaisePropertyChanged(nameof(TotalAmountDeposit));
                this.RaisePropertyChanged(nameof(TotalAmountSummary));
            }
        }
        private decimal totalAmountWithdrawal;
        public decimal TotalAmountWithdrawal
        {
            get => this.totalAmountWithdrawal;
            set
            {
                if (this.totalAmountWithdrawal == value)
                    return;
                this.totalAmountWithdrawal = value;
                this.RaisePropertyChanged(nameof(TotalAmountWithdrawal));
                this.RaisePropertyChanged(nameof(TotalAmountSummary));
            }
        }
        /// <summary>
        /// For example, TotalPrice 1000 with a deposit of 200 and a withdrawal of 50 gives 1150;
        /// TotalVat does not enter the sum.
        /// </summary>
        public decimal TotalAmountSummary => this.TotalPrice + this.TotalAmountDeposit - this.TotalAmountWithdrawal;
        public string TotalAmountDepositTitle => SharedStrings.TotalAmountDeposit;
        public string TotalAmountWithdrawalTitle => SharedStrings.TotalAmountWithdrawal;
        public string TotalAmountSummaryTitle => SharedStrings.Summary;

        public override string TotalPriceTitle => SharedStrings.TotalInSaleVoucher + this.HomeCurrencySymbol;
    }
}
