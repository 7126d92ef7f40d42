/*
 * Provides the detail tab of the item template editor and adds input setup that the layout
 * bindings do not handle. After the base creates the view, `AdditionalViewCreation` looks up
 * several `MultiLineTextView` fields. It clears the barcode error when the text changes and
 * restricts what PLU, model year, price and calculation fields accept. It also draws a unit suffix
 * on the right edge of the price and percentage fields.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.ItemTemplates
{
    [Register("pohoda.droid.views.fragments.itemtemplates.ItemTemplateDetailChildFragment")]
    public class ItemTemplateDetailChildFragment : EntityEditableChildTabFragmentBase<ItemTemplate,
        ItemTemplateDetailChildViewModel, ItemTemplateViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_item_template_detail;

        /// <summary>
        /// The base setup runs first, so these filters and drawables apply to views it has already
        /// prepared.
        /// </summary>
        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);
            // This lookup has no null check, so the layout must contain `BarCode2TextView`.
            view.FindViewById<MultiLineTextView>(Resource.Id.BarCode2TextView).EnableClearErrorOnTextChange();
            (view.FindViewById<MultiLineTextView>(Resource.Id.DimensionPluTextView) as TextView)?.SetFilters(InputHelper
                .InputFilterPLU);
            (view.FindViewById<MultiLineTextView>(Resource.Id.ModelYearTextView) as TextView)
                ?.SetFilters(InputHelper.InputFilter);

            // A missing view casts to null here, and the null-conditional calls below then skip
            // it.
            var priceTextView = (TextView)view.FindViewById<MultiLineTextView>(Resource.Id.PriceSaleTextView);
            priceTextView?.SetFilters(InputHelper.InputFilterPrice);
            // The home currency shortcut is placed in the right compound-drawable slot, and the
            // left, top and bottom slots are null.
            priceTextView?.SetCompoundDrawables(null, null,
                new TextDrawable(SharedStrings.HomeCurrencyShortcut), null);

            // The purchase price without VAT gets the same price filter and currency suffix as the
            // sale price.
            var purchasePriceWithoutVatTextView = (TextView)
                view.FindViewById<MultiLineTextView>(Resource.Id.ItemTemplatePurchasePricewoVatTextView);
            purchasePriceWithoutVatTextView?.SetFilters(InputHelper.InputFilterPrice);
            purchasePriceWithoutVatTextView?.SetCompoundDrawables(null, null,
                new TextDrawable(SharedStrings.HomeCurrencyShortcut), null);

            // The purchase price with VAT is set up identically, so all three price fields accept
            // and show values the same way.
            var purchasePriceWithVatTextView = (TextView)view.FindViewById<MultiLineTextView>(
                Resource.Id.SupplierPurchasePriceTextViewWithVat);
            purchasePriceWithVatTextView?.SetFilters(InputHelper.InputFilterPrice);
            purchasePriceWithVatTextView?.SetCompoundDrawables(null, null,
                new TextDrawable(SharedStrings.HomeCurrencyShortcut), null);

            // The calculation value uses the general input filter, not the price filter.
            var dimensionCalcValueTextView =
                (TextView)view.FindViewById<MultiLineTextView>(Resource.Id.DimensionCalcValueTextView);
            dimensionCalcValueTextView?.SetFilters(InputHelper.InputFilter);
            // The `%` suffix marks this value as a percentage, unlike the currency-suffixed price
            // fields.
            dimensionCalcValueTextView?.SetCompoundDrawables(null, null, new TextDrawable("%"), null);
        }
    }
}
