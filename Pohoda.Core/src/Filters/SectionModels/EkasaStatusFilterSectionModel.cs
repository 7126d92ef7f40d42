/*
 * A filter section of three print-state flags, each of which notifies only on a real change; the
 * base turns that notification into a recompute message.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class EkasaStatusFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// Default and empty only when ShowNotPrinted, ShowPrinted and ShowError are all set; the
        /// flags start false, so a new instance is not default until they are assigned.
        /// </summary>
        public override bool IsDefault() => this.ShowNotPrinted && this.ShowPrinted && this.ShowError;

        public override bool IsEmpty() => this.IsDefault();

        private bool showNotPrinted;
        public bool ShowNotPrinted
        {
            get => this.showNotPrinted;
            set
            {
                if (this.showNotPrinted == value)
                    return;
                this.showNotPrinted = value;
                this.RaisePropertyChanged(nameof(ShowNotPrinted));
            }
        }
        private bool showPrinted;
        public bool ShowPrinted
        {
            get => this.showPrinted;
            set
            {
                if (this.showPrinted == value)
                    return;
                this.showPrinted = value;
                this.RaisePropertyChanged(nameof(ShowPrinted));
            }
        }
        private bool showError;
        public bool ShowError
        {
            get => this.showError;
            set
            {
                if (this.showError == value)
                    return;
                this.showError = value;
                this.RaisePropertyChanged(nameof(ShowError));
            }
        }
    }
}
