/*
 * Builds the amount from/to filter section. It finds two amount fields and a currency sign label
 * in the inflated layout, fills the label text and field hints from shared strings, and binds the
 * fields to the filter's lower and upper amount through a price converter. It then creates a
 * currency spinner in code, appends it to the layout and binds its visibility, items and selection
 * to the section view model. The method only adds binding descriptions to the set it is given and
 * returns nothing.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using Pohoda.Core.Converters.Amounts.Prices;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class AmountFromToFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<AmountFromToFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.filter_section_amount_from_to;
        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, AmountFromToFilterSectionViewModel> set)
        {
            LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.filter_amount_from_to_layout);
            MultiLineTextView fromEditText = view.FindViewById<MultiLineTextView>(Resource.Id.filter_amount_numeric_value_from);
            MultiLineTextView toEditText = view.FindViewById<MultiLineTextView>(Resource.Id.filter_amount_numeric_value_to);

            TextView currencySignView = view.FindViewById<TextView>(Resource.Id.remote_export_item_detail_average_recommendation_transaction_currency_sign_view);
            currencySignView.Text = SharedStrings.Currency;
            ((TextView)fromEditText).Hint = SharedStrings.From;
            ((TextView)toEditText).Hint = SharedStrings.To;

            // Bind data from viewmodel
            set.Bind(fromEditText).For(v => v.BindText()).To(vm => vm.Filter.AmountFrom).WithConversion<PriceValueConverterBase>();
            set.Bind(toEditText).For(v => v.BindText()).To(vm => vm.Filter.AmountTo).WithConversion<PriceValueConverterBase>();
            // The sign label and the spinner below both bind their visibility to
            // AreCurrenciesVisible, so they are shown or hidden together.
            set.Bind(currencySignView).For(v => v.Visibility).To(vm => vm.AreCurrenciesVisible).WithConversion<MvxVisibilityValueConverter>();

            // Currency layout initialization
            var currencySpinner = new MvxAppCompatSpinner(context, default, new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
            // AddView appends the spinner after any children the layout already has.
            layout.AddView(currencySpinner);

            // Currency layout binding
            set.Bind(currencySpinner).For(v => v.Visibility).To(vm => vm.AreCurrenciesVisible).WithConversion<MvxVisibilityValueConverter>();
            set.Bind(currencySpinner).For(v => v.ItemsSource).To(vm => vm.Currencies);
            // The Currencies list and SelectedCurrency are bound separately, so the selected value
            // is expected to be one of the listed items.
            set.Bind(currencySpinner).For(v => v.SelectedItem).To(vm => vm.SelectedCurrency);
        }
    }
}
