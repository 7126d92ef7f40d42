/*
 * Base for text-search sections: holds a search string whose changes publish a recompute message.
 */
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.SearchFilterSections
{
    public class SearchedTextFilterSectionModel : FilterSectionModelBase 
    {
        /// <summary>
        /// Always true, whatever SearchedText holds; subclasses may override it, and IsEmpty
        /// follows through the virtual call.
        /// </summary>
        public override bool IsDefault() => true;

        public override bool IsEmpty() => this.IsDefault();

        private string searchedText;
        public string SearchedText
        {
            get => this.searchedText;
            set
            {
                if (this.searchedText == value)
                    return;
                this.searchedText = value;
                this.RaisePropertyChanged(nameof(SearchedText));
            }
        }
    }
}
