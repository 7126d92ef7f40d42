/*
 * Binds the item template name section of a filter. Two multi-line text views edit the name and
 * the search text, and three checkbox rows choose where that text is searched. Derived classes fix
 * the concrete view model and model types, and the toggle behaviour comes from the base factory.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// Item template name panel: the name, the searched text and one checkbox for each field the
    /// text is searched in (code, EAN, PLU).
    /// </summary>
    public abstract class ItemTemplateNameFilterSectionViewFactoryBase<TItemTemplateNameFilterSectionViewModel, TItemTemplateNameFilterSectionModel>
        : FilterSectionWithToggleSupportViewFactoryBase<TItemTemplateNameFilterSectionViewModel>
        where TItemTemplateNameFilterSectionViewModel : ItemTemplateNameFilterSectionViewModelBase<TItemTemplateNameFilterSectionModel>
        where TItemTemplateNameFilterSectionModel : ItemTemplateNameFilterSectionModelBase
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_item_template_name;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TItemTemplateNameFilterSectionViewModel> set)
        {
            var nameView = view.FindViewById<MultiLineTextView>(Resource.Id.nameMultiLineTextView);
            var textView = view.FindViewById<MultiLineTextView>(Resource.Id.textFilterText);

            // Bound to the widget's Text property directly rather than through BindText.
            set.Bind(nameView).For(v => v.Text).To(vm => vm.Filter.Name);
            set.Bind(textView).For(v => v.Text).To(vm => vm.Filter.Text);

            // Each call passes the checkbox row found by id, its label string and the bool filter
            // flag the row is tied to. A new search field needs a row in the layout and one more
            // call here.
            InitCheckbox(view.FindViewById<View>(Resource.Id.shouldSearchInCodeFilterCheckboxWithoutImage), SharedStrings.ITCode, set, vm => vm.Filter.ShouldSearchInCode);
            InitCheckbox(view.FindViewById<View>(Resource.Id.shouldSearchInEanFilterCheckboxWithoutImage), SharedStrings.ITEAN, set, vm => vm.Filter.ShouldSearchInEan);
            InitCheckbox(view.FindViewById<View>(Resource.Id.shouldSearchInPluFilterCheckboxWithoutImage), SharedStrings.ITPLU, set, vm => vm.Filter.ShouldSearchInPlu);
        }
    }
}
