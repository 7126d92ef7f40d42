/*
 * Adds "clear date from" and "clear date to" commands, and the visibility flags for their buttons,
 * to filter sections that carry a date range. SetFilterValue moves the PropertyChanged
 * subscription from the old DateFromToFilter to the new one, so that the handler can re-raise a
 * button's visibility whenever its date changes. The flags are also raised once on each filter
 * swap, because the new filter may hold different dates.
 */
using System.ComponentModel;
using MvvmCross.Commands;
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels;

public abstract class FilterSectionWithDateFromToViewModelBase<TFilter> : FilterSectionViewModelBase<TFilter>
    where TFilter : FilterWithDateFromToSectionModelBase
{
    public bool IsClearDateFromButtonVisible => Filter.DateFromToFilter.DateFrom.HasValue;
    public bool IsClearDateToButtonVisible => Filter.DateFromToFilter.DateTo.HasValue;

    public IMvxCommand ClearDateFromCommand
    {
        get
        {
            // A new command instance is created on every read of the property. Setting the date to
            // default clears the nullable value, and the resulting change notification hides the
            // button.
            return new MvxCommand(() =>
            {
                Filter.DateFromToFilter.DateFrom = default;
            });
        }
    }

    public IMvxCommand ClearDateToCommand
    {
        get
        {
            return new MvxCommand(() =>
            {
                Filter.DateFromToFilter.DateTo = default;
            });
        }
    }

    protected override void SetFilterValue(TFilter value)
    {
        if (Filter?.DateFromToFilter != null)
        {
            // Unhooking before the swap stops the old range from driving this view model and stops
            // handlers from stacking up.
            Filter.DateFromToFilter.PropertyChanged -= OnFilterPropertyChanged;
        }

        base.SetFilterValue(value);

        if (Filter?.DateFromToFilter != null)
        {
            Filter.DateFromToFilter.PropertyChanged += OnFilterPropertyChanged;

            RaisePropertyChanged(() => IsClearDateFromButtonVisible);
            RaisePropertyChanged(() => IsClearDateToButtonVisible);

            // Called only after the handler is attached, so change notifications raised during
            // initialization reach OnFilterPropertyChanged.
            Filter.DateFromToFilter.InitializeSelectedRangeWhenFilterIsSet();
        }
    }

    private void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Filter.DateFromToFilter.DateFrom))
        {
            RaisePropertyChanged(() => IsClearDateFromButtonVisible);
        }
        else if (e.PropertyName == nameof(Filter.DateFromToFilter.DateTo))
        {
            RaisePropertyChanged(() => IsClearDateToButtonVisible);
        }
    }
}
