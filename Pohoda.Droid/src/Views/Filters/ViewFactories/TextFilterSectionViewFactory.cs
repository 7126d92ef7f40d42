/*
 * Builds the text filter section. Two text fields are bound one to the filter's Text and one to
 * its Note, and the second caption is set from shared strings.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class TextFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<TextFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_text;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TextFilterSectionViewModel> set)
        {
            var textView = view.FindViewById<MultiLineTextView>(Resource.Id.textFilterText);
            var caption2 = view.FindViewById<TextView>(Resource.Id.caption2);
            var noteView = view.FindViewById<MultiLineTextView>(Resource.Id.noteTextView);
            // Only caption2 is set here, and the first field gets no caption in this method.
            caption2.Text = SharedStrings.Note;

            // Both fields bind Text directly with no converter, unlike the numeric sections that
            // use BindText with a converter.
            set.Bind(textView).For(v => v.Text)
                .To(vm => vm.Filter.Text);

            set.Bind(noteView).For(v => v.Text)
                .To(vm => vm.Filter.Note);
        }
    }
}
