/*
 * Builds the Android view for the EET status filter section, with one checkbox row per document
 * status. SectionViewId names the layout. AddSpecificViews finds the eight rows and passes each
 * one to InitCheckbox with an icon, a SharedStrings label, the binding set and an expression that
 * selects the matching Show flag on the view model's Filter. Bindings are only added to the set
 * here; this code never applies them.
 */
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// Filter section with one checkbox per EET document status, each bound to its own flag on the
    /// filter.
    /// </summary>
    public class EetStatusFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<EetStatusFilterSectionViewModel>
    {
        /// <summary>
        /// All eight row ids looked up below must exist in this layout, because each lookup result
        /// is passed on unchecked.
        /// </summary>
        protected override int SectionViewId => Resource.Layout.filter_section_eet_status;

        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, EetStatusFilterSectionViewModel> bindingSet)
        {
            // Rows are fetched as plain View, so InitCheckbox gets the row itself rather than a
            // CheckBox, and the row's layout type can change without touching this code.
            var iLayoutCheckboxInvalidData = view.FindViewById<View>(Resource.Id.checkbox_invalid_data);
            var iLayoutCheckboxError = view.FindViewById<View>(Resource.Id.checkbox_error);
            var iLayoutCheckboxWaiting = view.FindViewById<View>(Resource.Id.checkbox_waiting);
            var iLayoutCheckboxSimplifiedMode = view.FindViewById<View>(Resource.Id.checkbox_simplifiedmode);
            var iLayoutCheckboxSuccessWithWarning = view.FindViewById<View>(Resource.Id.checkbox_success_with_warning);
            var iLayoutCheckboxSuccess = view.FindViewById<View>(Resource.Id.checkbox_success);
            var iLayoutCheckboxDoNotSend = view.FindViewById<View>(Resource.Id.checkbox_do_not_send);
            var iLayoutCheckboxDoNotEnter = view.FindViewById<View>(Resource.Id.checkbox_do_not_enter);

            // Invalid data and error share one icon, so the two rows differ only by label.
            InitCheckbox(iLayoutCheckboxInvalidData, Resource.Drawable.eet_document_status_error, SharedStrings.EetDocumentStatusInvalidDataShort, bindingSet, vm => vm.Filter.ShowInvalidData);
            InitCheckbox(iLayoutCheckboxError, Resource.Drawable.eet_document_status_error, SharedStrings.EetDocumentStatusError, bindingSet, vm => vm.Filter.ShowError);
            // Each row maps to exactly one Filter flag. Adding a status therefore takes a row in
            // the layout, a lookup here and an InitCheckbox call bound to its own flag.
            InitCheckbox(iLayoutCheckboxWaiting, Resource.Drawable.eet_document_status_waiting, SharedStrings.EetDocumentStatusWaiting, bindingSet, vm => vm.Filter.ShowWaiting);
            // Simplified mode uses the short form of its label string, as invalid data does.
            InitCheckbox(iLayoutCheckboxSimplifiedMode, Resource.Drawable.eet_document_status_simple, SharedStrings.EetDocumentStatusSimplifiedModeShort, bindingSet, vm => vm.Filter.ShowSimplifiedMode);
            InitCheckbox(iLayoutCheckboxSuccessWithWarning, Resource.Drawable.eet_document_status_warning, SharedStrings.EetDocumentStatusSuccessWithWarning, bindingSet, vm => vm.Filter.ShowSuccessWithWarning);
            // Success and success with warning have separate icons and separate flags, so either
            // one can be selected without the other.
            InitCheckbox(iLayoutCheckboxSuccess, Resource.Drawable.eet_document_status_success, SharedStrings.EetDocumentStatusSuccess, bindingSet, vm => vm.Filter.ShowSuccess);
            // Do not send and do not enter also share an icon, as they do in the status icon
            // converter.
            InitCheckbox(iLayoutCheckboxDoNotSend, Resource.Drawable.eet_document_status_do_not_send, SharedStrings.EetDocumentStatusDoNotSend, bindingSet, vm => vm.Filter.ShowDoNotSend);
            InitCheckbox(iLayoutCheckboxDoNotEnter, Resource.Drawable.eet_document_status_do_not_send, SharedStrings.EetDocumentStatusDoNotEnter, bindingSet, vm => vm.Filter.ShowDoNotEnter);
        }
    }
}
