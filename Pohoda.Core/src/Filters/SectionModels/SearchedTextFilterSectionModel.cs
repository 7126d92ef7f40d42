/*
 * Holds a search section's text and raises a change notification only when the assigned value
 * differs from the current one.
 */
using static System.Net.WebUtility;

namespace Pohoda.Core.Filters.SectionModels
{
    /// <summary>
    /// Filterable property generating WHERE (A LIKE '%@SomeVal%' OR B LIKE '%@SomeVal%' OR...) statement.
    /// </summary>
    public class SearchedTextFilterSectionModel:FilterSectionModelBase
    {
        private string searchedText;

        public string SearchedText
        {
            get => searchedText;
            set
            {
                if (searchedText == value)
                {
                    return;
                }

                searchedText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Returns true whatever SearchedText holds, and IsEmpty returns the same value.
        /// </summary>
        public override bool IsDefault()
        {
            return true;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
