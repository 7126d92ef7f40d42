/*
 * Builds the stocked registration number filter section, a single checkbox. The checkbox view is
 * found by id in the passed view and given to the base class helper InitCheckbox, together with
 * its caption, the binding set and the ShowStockedRegistrationNumber flag. It follows
 * StockedItemTemplateFilterSectionViewFactory with a different layout and flag.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class StockedRegistrationNumberFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<StockedRegistrationNumberFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_stocked_registrationnumber;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, StockedRegistrationNumberFilterSectionViewModel> set)
        {
            var checkboxView = view.FindViewById<View>(Resource.Id.sectionStockedRegistrationNumberCheckbox);
            InitCheckbox(checkboxView, SharedStrings.OnlyStockRegistrationNumbers, set, vm => vm.Filter.ShowStockedRegistrationNumber);
        }
    }
}
