/*
 * Builds the offer filter panel: it names the sales layout for the base factory, finds two
 * checkbox views in it, and binds each one's caption and state to its own flag on the filter.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// Offer panel with two independent checkboxes; both may be ticked or both left clear, as
    /// nothing here ties them together.
    /// </summary>
    public class SalesFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<SalesFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_sales;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, SalesFilterSectionViewModel> set)
        {
            // Both views are looked up by id in the sales layout, so they must exist there.
            var hasOfferView = view.FindViewById<View>(Resource.Id.hasOfferFilterCheckboxWithoutImage);
            var hasNotOfferView = view.FindViewById<View>(Resource.Id.hasNotOfferFilterCheckboxWithoutImage);

            // No enabled expression is passed, so neither checkbox is locked by the view model.
            InitCheckbox(hasOfferView, Core.SharedStrings.Offer, set, vm => vm.Filter.HasOffer);
            InitCheckbox(hasNotOfferView, Core.SharedStrings.NotOffer, set, vm => vm.Filter.HasNotOffer);
        }
    }
}
