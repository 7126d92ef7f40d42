/*
 * A filter section that owns a date-range component and relays that component's property changes
 * into the section's recompute messaging.
 */
using Pohoda.Core.Extensions;
using System.ComponentModel;
using System.Linq;

namespace Pohoda.Core.Filters.SectionModels
{
    /// <summary>
    /// Component for filters with "Date from" and "Date to"
    /// </summary>
    public abstract class FilterWithDateFromToSectionModelBase : FilterSectionModelBase
    {
        private DateFromToFilterComponentModel dateFromToFilter;
        public DateFromToFilterComponentModel DateFromToFilter
        {
            get => this.dateFromToFilter;
            // Detaches the handler from the previous component before attaching it to the new one,
            // so a replaced component no longer publishes recomputes; null is accepted, and no
            // notification is raised here.
            set
            {
                if (this.dateFromToFilter != null)
                    this.dateFromToFilter.PropertyChanged -= this.DateFromToFilterOnPropertyChanged;
                this.dateFromToFilter = value;
                if (this.dateFromToFilter != null)
                    this.dateFromToFilter.PropertyChanged += this.DateFromToFilterOnPropertyChanged;
            }
        }
        private bool isDateFromToPartEnabled = true;
        public bool IsDateFromToPartEnabled
        {
            get => this.isDateFromToPartEnabled;
            set
            {
                if (this.isDateFromToPartEnabled == value)
                    return;
                this.isDateFromToPartEnabled = value;
                this.RaisePropertyChanged(nameof(IsDateFromToPartEnabled));
            }
        }
        /// <summary>
        /// Passes the component's event args straight to the interception hook instead of
        /// RaisePropertyChanged, so the recompute message is published under the component's
        /// property name.
        /// </summary>
        protected void DateFromToFilterOnPropertyChanged(object sender, PropertyChangedEventArgs e) => this.InterceptRaisePropertyChanged(e);
    }
}
