/*
 * Adds to-be-paid and overdue totals, in home and foreign currency, to the document summary,
 * together with their captions. These values feed no derived figure, so each setter announces only
 * its own property. A currency change refreshes the two extra foreign captions through the
 * extended notification method.
 */
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public class DocumentWithLiquidationFilterSummaryModel : DocumentFilterSummaryModel
    {
        private decimal totalToBePaid;
        public decimal TotalToBePaid
        {
            get => this.totalToBePaid;
            set
            {
                if (this.totalToBePaid == value)
                    return;
                this.totalToBePaid = value;
                this.RaisePropertyChanged(nameof(TotalToBePaid));
            }
        }
        private decimal totalOverdue;
        public decimal TotalOverdue
        {
            get => this.totalOverdue;
            set
            {
                if (this.totalOverdue == value)
                    return;
                this.totalOverdue = value;
                this.RaisePropertyChanged(nameof(TotalOverdue));
            }
        }
        /// <summary>
        /// Uses the cached home symbol, so this caption is never re-announced.
        /// </summary>
        public string TotalToBePaidTitle => SharedStrings.TotalToBePaidIn + this.HomeCurrencySymbol;
        public string TotalOverdueTitle => SharedStrings.OverdueIn + this.HomeCurrencySymbol;
        private decimal foreignTotalToBePaid;
        public decimal ForeignTotalToBePaid
        {
            get => this.foreignTotalToBePaid;
            set
            {
                if (this.foreignTotalToBePaid == value)
                    return;
                this.foreignTotalToBePaid = value;
                this.RaisePropertyChanged(nameof(ForeignTotalToBePaid));
            }
        }
        private decimal foreignTotalOverdue;
        public decimal ForeignTotalOverdue
        {
            get => this.foreignTotalOverdue;
            set
            {
                if (this.foreignTotalOverdue == value)
                    return;
                this.foreignTotalOverdue = value;
                this.RaisePropertyChanged(nameof(ForeignTotalOverdue));
            }
        }
        public string ForeignTotalToBePaidTitle => SharedStrings.TotalToBePaidIn + this.ForeignCurrency?.GetSymbolOrCode();
        public string ForeignTotalOverdueTitle => SharedStrings.OverdueIn + this.ForeignCurrency?.GetSymbolOrCode();
        /// <summary>
        /// Runs the base notifications first and then raises the two foreign captions added here,
        /// giving seven notifications per currency change.
        /// </summary>
        protected override void RaiseForeignCurrencyDependentProperties()
        {
            base.RaiseForeignCurrencyDependentProperties();
            this.RaisePropertyChanged(nameof(ForeignTotalToBePaidTitle));
            this.RaisePropertyChanged(nameof(ForeignTotalOverdueTitle));
        }
    }
}
