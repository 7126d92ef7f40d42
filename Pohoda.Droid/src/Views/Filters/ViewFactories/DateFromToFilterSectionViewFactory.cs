/*
 * Builds the view for the date-range filter section. It supplies the section layout id.
 * AddSpecificViews binds an interval spinner to the filter's range types and selected range, then
 * passes the same view and binding set to a DateFromToComponentViewFactory resolved from the
 * container, which binds the from/to date part.
 */
using Android.Content;
using Android.Views;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class DateFromToFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<DateFromToFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.item_section_filter_datefromto;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DateFromToFilterSectionViewModel> set)
        {
            // No enabled expression is passed, so the spinner's Enabled follows IsFilterActive
            // through the base class default.
            InitDateFromToSpinner(context, commonBindingContextOwner, view, set, vm => vm.Filter.DateFromToFilter.DateRangeTypes, 
                vm => vm.Filter.DateFromToFilter.SelectedDateRangeType);
            Mvx.IoCProvider.Resolve<DateFromToComponentViewFactory>()
                .BindComponent<DateFromToFilterSectionModel, DateFromToFilterSectionViewModel>(set, view);
        }
    }
}
