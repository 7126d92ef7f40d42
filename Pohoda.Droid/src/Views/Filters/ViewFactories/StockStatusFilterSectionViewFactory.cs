/*
 * Builds the stock status filter section: a from-to quantity range in two text fields and two
 * checkboxes for zero and negative stock. The range fields get hints, text bindings through a
 * converter, and an Enabled binding to CanEditQuantityValues. Both checkboxes get
 * CanEditCheckboxes as their extra InitCheckbox expression, so the range and the checkboxes depend
 * on two separate view model properties.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using Pohoda.Core.Converters.Amounts.Prices;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class StockStatusFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<StockStatusFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_stock_status;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, StockStatusFilterSectionViewModel> set)
        {
            var fromTextView = view.FindViewById<MultiLineTextView>(Resource.Id.fromTextView);
            var toTextView = view.FindViewById<MultiLineTextView>(Resource.Id.toTextView);
            var hasItemsWithZeroView = view.FindViewById<View>(Resource.Id.hasItemsWithZeroFilterCheckboxWithoutImage);
            var hasItemsWithNegativeStockView = view.FindViewById<View>(Resource.Id.hasItemsWithNegativeStockFilterCheckboxWithoutImage);

            // The hints label the two bounds, since no captions are set for them in this method.
            fromTextView.Hint = SharedStrings.From;
            toTextView.Hint = SharedStrings.To;

            // Both bounds use PriceWithMaxFourDecimalPlacesWithoutThousandSeparator, unlike the
            // quantity in OtherOptionsFilterSectionViewFactory, which uses
            // PriceWithMaxFourDecimalPlaces.
            set.Bind(fromTextView).For(v => v.BindText())
                .To(vm => vm.Filter.QuantityFrom).WithConversion<PriceWithMaxFourDecimalPlacesWithoutThousandSeparator>();

            set.Bind(toTextView).For(v => v.BindText())
                .To(vm => vm.Filter.QuantityTo).WithConversion<PriceWithMaxFourDecimalPlacesWithoutThousandSeparator>();

            // Both fields share CanEditQuantityValues, so the range is enabled or disabled as a
            // pair.
            set.Bind(fromTextView)
                .For(v => v.Enabled).To(vm => vm.CanEditQuantityValues);

            set.Bind(toTextView)
                .For(v => v.Enabled).To(vm => vm.CanEditQuantityValues);

            InitCheckbox(hasItemsWithZeroView, Pohoda.Core.SharedStrings.ItemsWithZeroQuantity, set, vm => vm.Filter.HasItemsWithZero, vm => vm.CanEditCheckboxes);
            InitCheckbox(hasItemsWithNegativeStockView, Pohoda.Core.SharedStrings.ItemsWithNegativeQuantity, set, vm => vm.Filter.HasItemsWithNegativeStock, vm => vm.CanEditCheckboxes);
        }
    }
}
