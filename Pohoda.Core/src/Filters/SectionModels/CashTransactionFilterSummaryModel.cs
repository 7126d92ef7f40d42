/*
 * Holds the summary totals for a cash transaction filter: receipts and issues, each with an amount
 * and its VAT, in the home currency and in an optional foreign currency, plus the titles shown
 * above them. Each amount setter ignores an unchanged value. Otherwise it raises change
 * notifications for itself and for every computed property that reads it, so bound views also
 * refresh the derived "without VAT" figures and TotalPrice or ForeignTotalPrice. Setting
 * ForeignCurrency re-raises all currency-dependent properties and then decides which of the two
 * summary panels starts expanded. The two title-row commands toggle those panels.
 */
using System.Windows.Input;
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public class CashTransactionFilterSummaryModel : DocumentFilterSummaryModel
    {
        /// <summary>
        /// The setter has no equality check, so assigning the same currency still re-raises
        /// notifications and reapplies the panel defaults. The old value is saved first because
        /// SetSummaryDefaultValues needs both currencies after the field has been overwritten. The
        /// field is also written before the notifications, so bindings read the new currency.
        /// </summary>
        public override Currency ForeignCurrency
        {
            get => foreignCurrency;
            set
            {
                var originalCurrency = foreignCurrency;
                foreignCurrency = value;
                RaiseForeignCurrencyDependentProperties();
                SetSummaryDefaultValues(originalCurrency, value);
            }
        }
        
        /// <summary>
        /// Receipt total in the home currency, including VAT, since TotalPriceWithoutVatReceipt
        /// subtracts TotalVatReceipt from it. A change affects three bound values, so all three are
        /// notified.
        /// </summary>
        public decimal TotalAmountReceipt
        {
            get => totalAmountReceipt;
            set
            {
                if (totalAmountReceipt == value)
                {
                    return;
                }

                totalAmountReceipt = value;
                RaisePropertyChanged(nameof(TotalAmountReceipt));
                RaisePropertyChanged(nameof(TotalPrice));
                RaisePropertyChanged(nameof(TotalPriceWithoutVatReceipt));
            }
        }
        
        /// <summary>
        /// A VAT change alters only the without-VAT figure, not TotalPrice, so TotalPrice is not
        /// raised here.
        /// </summary>
        public decimal TotalVatReceipt
        {
            get => totalVatReceipt;
            set
            {
                if (totalVatReceipt == value)
                {
                    return;
                }

                totalVatReceipt = value;
                RaisePropertyChanged(nameof(TotalVatReceipt));
                RaisePropertyChanged(nameof(TotalPriceWithoutVatReceipt));
            }
        }

        /// <summary>
        /// Derived on each read, never stored, e.g. amount 1210 and VAT 210 give 1000.
        /// </summary>
        public decimal TotalPriceWithoutVatReceipt => TotalAmountReceipt - TotalVatReceipt;

        /// <summary>
        /// Issue counterpart of TotalAmountReceipt, with the same notification set.
        /// </summary>
        public decimal TotalAmountIssue
        {
            get => totalAmountIssue;
            set
            {
                if (totalAmountIssue == value)
                {
                    return;
                }

                totalAmountIssue = value;
                RaisePropertyChanged(nameof(TotalAmountIssue));
                RaisePropertyChanged(nameof(TotalPrice));
                RaisePropertyChanged(nameof(TotalPriceWithoutVatIssue));
            }
        }

        public decimal TotalVatIssue
        {
            get => totalVatIssue;
            set
            {
                if (totalVatIssue == value)
                {
                    return;
                }

                totalVatIssue = value;
                RaisePropertyChanged(nameof(TotalVatIssue));
                RaisePropertyChanged(nameof(TotalPriceWithoutVatIssue));
            }
        }

        /// <summary>
        /// Derived on each read, e.g. amount 500 and VAT 50 give 450.
        /// </summary>
        public decimal TotalPriceWithoutVatIssue => TotalAmountIssue - TotalVatIssue;

        /// <summary>
        /// Foreign-currency receipt total; it feeds ForeignTotalPrice and the foreign receipt
        /// without-VAT figure.
        /// </summary>
        public decimal ForeignTotalAmountReceipt
        {
            get => foreignTotalAmountReceipt;
            set
            {
                if (foreignTotalAmountReceipt == value)
                {
                    return;
                }

                foreignTotalAmountReceipt = value;
                RaisePropertyChanged(nameof(ForeignTotalAmountReceipt));
                RaisePropertyChanged(nameof(ForeignTotalPrice));
                RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVatReceipt));
            }
        }

        public decimal ForeignTotalVatReceipt
        {
            get => foreignTotalVatReceipt;
            set
            {
                if (foreignTotalVatReceipt == value)
                {
                    return;
                }

                foreignTotalVatReceipt = value;
                RaisePropertyChanged(nameof(ForeignTotalVatReceipt));
                RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVatReceipt));
            }
        }

        public decimal ForeignTotalPriceWithoutVatReceipt => ForeignTotalAmountReceipt - ForeignTotalVatReceipt;

        /// <summary>
        /// Foreign-currency issue total; like the receipt side, it notifies ForeignTotalPrice too.
        /// </summary>
        public decimal ForeignTotalAmountIssue
        {
            get => foreignTotalAmountIssue;
            set
            {
                if (foreignTotalAmountIssue == value)
                {
                    return;
                }

                foreignTotalAmountIssue = value;
                RaisePropertyChanged(nameof(ForeignTotalAmountIssue));
                RaisePropertyChanged(nameof(ForeignTotalPrice));
                RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVatIssue));
            }
        }

        public decimal ForeignTotalVatIssue
        {
            get => foreignTotalVatIssue;
            set
            {
                if (foreignTotalVatIssue == value)
                {
                    return;
                }

                foreignTotalVatIssue = value;
                RaisePropertyChanged(nameof(ForeignTotalVatIssue));
                RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVatIssue));
            }
        }

        /// <summary>
        /// Expansion state of the home-currency panel. There is no equality check, so every
        /// assignment raises a notification.
        /// </summary>
        public bool IsHomeSummaryActive
        {
            get => isHomeSummaryActive;
            set
            {
                isHomeSummaryActive = value;
                RaisePropertyChanged(nameof(IsHomeSummaryActive));
            }
        }

        public bool IsForeignSummaryActive
        {
            get => isForeignSummaryActive;
            set
            {
                isForeignSummaryActive = value;
                RaisePropertyChanged(nameof(IsForeignSummaryActive));
            }
        }

        /// <summary>
        /// Each read builds a new MvxCommand; executing it flips the current panel state, so two
        /// clicks restore it.
        /// </summary>
        public ICommand HomeTitleRowClickCommand => new MvxCommand(() => IsHomeSummaryActive = !IsHomeSummaryActive);
        public ICommand ForeignTitleRowClickCommand => new MvxCommand(() => IsForeignSummaryActive = !IsForeignSummaryActive);

        private Currency foreignCurrency;

        private decimal totalAmountReceipt;
        private decimal totalVatReceipt;

        private decimal totalAmountIssue;
        private decimal totalVatIssue;

        private decimal foreignTotalAmountReceipt;
        private decimal foreignTotalVatReceipt;

        private decimal foreignTotalAmountIssue;
        private decimal foreignTotalVatIssue;

        private bool isHomeSummaryActive;
        private bool isForeignSummaryActive;

        /// <summary>
        /// Foreign issue amount minus foreign issue VAT, computed on each read.
        /// </summary>
        public decimal ForeignTotalPriceWithoutVatIssue => ForeignTotalAmountIssue - ForeignTotalVatIssue;

        /// <summary>
        /// The localized prefix and the home currency symbol are joined with no separator, so any
        /// spacing must already be in the prefix.
        /// </summary>
        public string TotalAmountReceiptTitle => SharedStrings.TotalReceiptIn + HomeCurrencySymbol;
        public string TotalAmountIssueTitle => SharedStrings.TotalIssueIn + HomeCurrencySymbol;

        /// <summary>
        /// With no foreign currency the null-conditional yields null, and interpolation then leaves
        /// only the prefix.
        /// </summary>
        public string ForeignTotalAmountReceiptTitle => $"{SharedStrings.TotalReceiptIn}{ForeignCurrency?.GetSymbolOrCode()}";
        public string ForeignTotalAmountIssueTitle => $"{SharedStrings.TotalIssueIn}{ForeignCurrency?.GetSymbolOrCode()}";

        /// <summary>
        /// Unlike the amount titles, these put a space between the word and the currency.
        /// </summary>
        public string HomeFilterTitle => SharedStrings.Summary + " " + HomeCurrencySymbol;
        public string ForeignFilterTitle => SharedStrings.Summary + " " + ForeignCurrency?.GetSymbolOrCode();

        /// <summary>
        /// Calls the base first, then raises every foreign amount and title built from
        /// ForeignCurrency, so bindings reread them after a currency switch even though the stored
        /// amounts did not change.
        /// </summary>
        protected override void RaiseForeignCurrencyDependentProperties()
        {
            base.RaiseForeignCurrencyDependentProperties();

            RaisePropertyChanged(nameof(ForeignTotalAmountReceipt));
            RaisePropertyChanged(nameof(ForeignTotalVatReceipt));
            RaisePropertyChanged(nameof(ForeignTotalVatTitle));

            RaisePropertyChanged(nameof(ForeignTotalAmountIssue));
            RaisePropertyChanged(nameof(ForeignTotalVatIssue));
            RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVatTitle));

            RaisePropertyChanged(nameof(ForeignTotalAmountReceiptTitle));
            RaisePropertyChanged(nameof(ForeignTotalAmountIssueTitle));
            RaisePropertyChanged(nameof(ForeignFilterTitle));
        }

        /// <summary>
        /// Chooses panel defaults from the currency transition. From none to a currency, the home
        /// panel collapses and the foreign panel expands. Any change to none, including none to
        /// none, expands the home panel and leaves the foreign flag untouched. A switch between two
        /// currencies leaves both flags as they were.
        /// </summary>
        private void SetSummaryDefaultValues(Currency originalForeignCurrency, Currency newForeignCurrency)
        {
            if (originalForeignCurrency == null && newForeignCurrency != null)
            {
                IsHomeSummaryActive = false;
                IsForeignSummaryActive = true;

                return;
            }
            
            if (newForeignCurrency == null)
            {
                IsHomeSummaryActive = true;
            }
        }
    }
}
