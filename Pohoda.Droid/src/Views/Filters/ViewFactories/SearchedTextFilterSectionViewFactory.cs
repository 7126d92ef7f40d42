/*
 * Builds the searched-text filter section by binding the text field in
 * item_section_filter_searchedtext to the filter's SearchedText. Title row toggle handling comes
 * from the base class.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class SearchedTextFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<SearchedTextFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.item_section_filter_searchedtext;

        protected override void AddSpecificViews(Context context, View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, SearchedTextFilterSectionViewModel> set)
        {
            // Looked up as TextView, which EditText derives from; that type is enough to bind
            // Text.
            var searchedTextEditText = view.FindViewById<TextView>(Resource.Id.searchedTextEditText);

            set.Bind(searchedTextEditText).For(v => v.Text).To(vm => vm.Filter.SearchedText);
        }
    }
}
