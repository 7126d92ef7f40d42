/*
 * Builds a from/to text range filter section: two multi-line text fields with From and To hints,
 * bound to the section Filter's TextFrom and TextTo.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class TextFromToFilterSectionViewFactory: FilterSectionWithToggleSupportViewFactoryBase<TextFromToFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.filter_text_from_to_section;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TextFromToFilterSectionViewModel> set)
        {
            // The variable names mention document numbers, but the binding targets are the generic
            // TextFrom and TextTo properties.
            var documentNumberFromEditText = view.FindViewById<MultiLineTextView>(Resource.Id.filter_section_text_from_to_edit_text_text_from);
            var documentNumberToEditText = view.FindViewById<MultiLineTextView>(Resource.Id.filter_section_text_from_to_edit_text_text_to);

            // The hints are assigned directly rather than bound, so they stay fixed while the
            // section is shown.
            documentNumberFromEditText.Hint = SharedStrings.From;
            documentNumberToEditText.Hint = SharedStrings.To;

            set.Bind(documentNumberFromEditText).For(v => v.Text).To(vm => vm.Filter.TextFrom);
            set.Bind(documentNumberToEditText).For(v => v.Text).To(vm => vm.Filter.TextTo);
        }
    }
}
