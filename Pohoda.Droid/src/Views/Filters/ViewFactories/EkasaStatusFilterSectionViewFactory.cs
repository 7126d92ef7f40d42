/*
 * Builds the eKasa print-status section of a filter screen. It finds three checkboxes in its
 * layout: not printed, printed and printing error. Each is passed to InitCheckbox with an icon, a
 * shared label and a separate flag on the view model's Filter, so every status can be toggled on
 * its own.
 */
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class EkasaStatusFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<EkasaStatusFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.partial_filter_section_ekasa_status;
        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, EkasaStatusFilterSectionViewModel> set)
        {
            // The ids must exist in partial_filter_section_ekasa_status, since the lookup searches
            // only this section's view and returns null otherwise.
            var showNotPrinted = view.FindViewById(Resource.Id.ShowNotPrintedCheckbox);
            var showPrinted = view.FindViewById(Resource.Id.ShowPrintedCheckbox);
            var showError = view.FindViewById(Resource.Id.ShowErrorCheckbox);

            InitCheckbox(showNotPrinted, Resource.Drawable.baseline_highlight_off_24px, SharedStrings.EkasaWasNotPrinted, set, vm => vm.Filter.ShowNotPrinted);
            InitCheckbox(showPrinted, Resource.Drawable.baseline_done_24px, SharedStrings.EkasaWasPrinted, set, vm => vm.Filter.ShowPrinted);
            InitCheckbox(showError, Resource.Drawable.baseline_warning_24px, SharedStrings.EkasaErrorPrinting, set, vm => vm.Filter.ShowError);
        }
    }
}
