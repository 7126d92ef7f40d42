/*
 * Builds the stocked item template filter section, which holds a single checkbox. It finds the
 * checkbox view in the passed view and hands it, its caption, the binding set and the
 * ShowStockedItemTemplate filter flag to the base class helper InitCheckbox.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class StockedItemTemplateFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<StockedItemTemplateFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_stocked_itemtemplate;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, StockedItemTemplateFilterSectionViewModel> set)
        {
            // The id must exist in the passed view, or InitCheckbox receives null.
            var checkboxView = view.FindViewById<View>(Resource.Id.sectionStockedItemTemplateCheckbox);
            InitCheckbox(checkboxView, SharedStrings.OnlyItemTemplatesInStock, set, vm => vm.Filter.ShowStockedItemTemplate);
        }
    }
}
