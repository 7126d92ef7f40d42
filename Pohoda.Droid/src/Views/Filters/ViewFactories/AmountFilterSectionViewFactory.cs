/*
 * Builds the controls of the amount filter section. AddSpecificViews finds child views in the
 * supplied view and labels them with shared strings. It creates a selling-price spinner in code
 * and puts it in its holder layout. It then adds bindings to the view model for that spinner, its
 * label and the from and to price fields. The bindings are only added to the set the method
 * receives; nothing here applies them.
 */
using Android.Content;
using Android.Widget;
using Android.Views;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using System.Linq.Expressions;
using Pohoda.Core.Converters.Amounts.Prices;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
	public class AmountFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<AmountFilterSectionViewModel>
	{
		protected override int SectionViewId => Resource.Layout.include_amount_filter_section;

		protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, AmountFilterSectionViewModel> fluentBindingDescriptionSet)
		{
			var sellingPriceHolderView = view.FindViewById<LinearLayout>(Resource.Id.amountFilterSellingPriceHolderView);
			var priceFromTextView = view.FindViewById<MultiLineTextView>(Resource.Id.amountFilterPriceFromTextView);
			var priceToTextView = view.FindViewById<MultiLineTextView>(Resource.Id.amountFilterPriceToTextView);
			var sellingPriceHolderTextView = view.FindViewById<TextView>(Resource.Id.amountFilterSellingPriceHolderTextView);
			var priceTextView = view.FindViewById<TextView>(Resource.Id.amountFilterPriceTextView);

			sellingPriceHolderTextView.Text = SharedStrings.DocSellingPrice;

			// The spinner is built in code rather than found in the layout. Its MvxAdapter uses
			// the shared Android binding context, so the spinner's item views are created and
			// bound through that same context. The null stands for the attribute set.
			var sellingPriceSpinner = new MvxAppCompatSpinner(context, null, new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
			// Adding the spinner to the holder is what places it in the visible hierarchy; the
			// binding lines that follow only describe bindings and do not attach it.
			sellingPriceHolderView.AddView(sellingPriceSpinner);

			fluentBindingDescriptionSet.Bind(sellingPriceSpinner).For(v => v.ItemsSource).To(vm => vm.SellingPrices);
			fluentBindingDescriptionSet.Bind(sellingPriceSpinner).For(v => v.SelectedItem).To(vm => vm.SelectedSellingPrice);
			// The spinner and its label (bound two lines below) share the IsSellingPriceVisible
			// flag, so the two appear and disappear together. MvxVisibilityValueConverter maps
			// true to visible and false to hidden.
			fluentBindingDescriptionSet.Bind(sellingPriceSpinner).For(v => v.Visibility).To(vm => vm.IsSellingPriceVisible)
				.WithConversion<MvxVisibilityValueConverter>();
			fluentBindingDescriptionSet.Bind(sellingPriceHolderTextView).For(v => v.Visibility).To(vm => vm.IsSellingPriceVisible)
				.WithConversion<MvxVisibilityValueConverter>();

			priceTextView.Text = SharedStrings.Price;

			priceFromTextView.Hint = SharedStrings.From;
			priceToTextView.Hint = SharedStrings.To;
			// Both fields accept at most four decimal places. This matches the
			// PriceWithMaxFourDecimalPlaces converter used on the same fields below, so typed
			// values and converted values have the same precision.
			priceFromTextView.MaxDecimalPlaceCount = 4;
			priceToTextView.MaxDecimalPlaceCount = 4;

			// The "From" field feeds Filter.AmountFrom and the "To" field feeds Filter.AmountTo.
			// Each goes through the same price converter.
			fluentBindingDescriptionSet.Bind(priceFromTextView).For(v => v.BindText()).To(vm => vm.Filter.AmountFrom).WithConversion<PriceWithMaxFourDecimalPlaces>();
			fluentBindingDescriptionSet.Bind(priceToTextView).For(v => v.BindText()).To(vm => vm.Filter.AmountTo).WithConversion<PriceWithMaxFourDecimalPlaces>();
		}
	}
}
