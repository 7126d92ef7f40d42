/*
 * A filter section bounded by a text range in which both ends are optional; each change publishes
 * a recompute message.
 */
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public class TextFromToFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// Null, empty or whitespace-only ends count as unset, so a TextFrom of spaces with TextTo
        /// null is still default; filling either end gives false.
        /// </summary>
        public override bool IsDefault() => this.TextFrom.IsNullOrWhiteSpace() && this.TextTo.IsNullOrWhiteSpace();

        public override bool IsEmpty() => this.IsDefault();

        private string textFrom;
        public string TextFrom
        {
            get => this.textFrom;
            set
            {
                if (this.textFrom == value)
                    return;
                this.textFrom = value;
                this.RaisePropertyChanged(nameof(TextFrom));
            }
        }
        private string textTo;
        public string TextTo
        {
            get => this.textTo;
            set
            {
                if (this.textTo == value)
                    return;
                this.textTo = value;
                this.RaisePropertyChanged(nameof(TextTo));
            }
        }
    }
}
