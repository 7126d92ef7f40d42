/*
 * Builds the business-partner payment-data filter section. AddSpecificViews sets labels and a hint
 * from SharedStrings, then binds the due-date-limit text field to Filter.DueDateLimit through
 * DueDateLimitConverter. It also creates three drop-downs in code, for selling price type, payment
 * type and currency, and adds each one to its own container in the layout. Each drop-down gets a
 * new MvxAdapter built on the shared Android binding context. Its ItemsSource and SelectedItem
 * bind to a list and a selected value on the view model, not on the filter.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core.Converters;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using Pohoda.Core;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerPaymentDataFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<
            BusinessPartnerPaymentDataFilterSectionViewModel>
    {
        /// <summary>
        /// The layout must hold paymentDueTextView, the three title labels and the three
        /// LinearLayout containers that AddSpecificViews looks up.
        /// </summary>
        protected override int SectionViewId => Resource.Layout.view_business_partner_payment_data_filter_section;

        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerPaymentDataFilterSectionViewModel>
                bindingSet)
        {
            // These seven ids must exist in the layout, because the lines below use every found
            // view directly.
            var dueDateLimitTextView = view.FindViewById<MultiLineTextView>(Resource.Id.paymentDueTextView);
            var sellingPriceTypeLabel = view.FindViewById<TextView>(Resource.Id.sellingPriceTitleTextView);
            var paymentTypeLabel = view.FindViewById<TextView>(Resource.Id.paymentTypeTitleTextView);
            var currencyLabel = view.FindViewById<TextView>(Resource.Id.currencyTitleTextView);
            
            var sellingPriceTypeContainer = view.FindViewById<LinearLayout>(Resource.Id.sellingPriceLinearLayout);
            var paymentTypeContainer = view.FindViewById<LinearLayout>(Resource.Id.paymentTypeLinearLayout);
            var currencyContainer = view.FindViewById<LinearLayout>(Resource.Id.currencyLinearLayout);
            
            // The hint and the three label texts are set from SharedStrings on each build,
            // replacing any text defined in the layout.
            dueDateLimitTextView.Hint = SharedStrings.DueDateLimit;
            sellingPriceTypeLabel.Text = SharedStrings.BPSellingPriceType;
            paymentTypeLabel.Text = SharedStrings.BPPaymentType;
            currencyLabel.Text = SharedStrings.Currency;
            
            // bind text
            bindingSet.Bind(dueDateLimitTextView)
                .For(v => v.Text)
                .To(vm => vm.Filter.DueDateLimit)
                .WithConversion<DueDateLimitConverter>();

            // init sellingPriceType spinner
            var sellingPriceTypeSpinner =
                new MvxAppCompatSpinner(context, null,
                    new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));

            // Added to the container before binding, so the spinner is part of the view tree when
            // values arrive.
            sellingPriceTypeContainer.AddView(sellingPriceTypeSpinner);

            // ItemsSource is bound before SelectedItem, so the list exists when the selection is
            // applied.
            bindingSet.Bind(sellingPriceTypeSpinner)
                .For(v => v.ItemsSource)
                .To(vm => vm.SellingPrices);

            // SelectedSellingPrice lives on the view model, so the chosen selling price is held
            // there and not on the filter.
            bindingSet.Bind(sellingPriceTypeSpinner)
                .For(v => v.SelectedItem)
                .To(vm => vm.SelectedSellingPrice);

            // init paymentType spinner
            var paymentTypeSpinner =
                new MvxAppCompatSpinner(context, null,
                    new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));

            // The payment-type spinner gets its own new adapter, so its list is independent of the
            // other two spinners.
            paymentTypeContainer.AddView(paymentTypeSpinner);

            // Payment types and their selection come from a nested component of the view model,
            // not from the model itself.
            bindingSet.Bind(paymentTypeSpinner)
                .For(v => v.ItemsSource)
                .To(vm => vm.PaymentTypeComponent.PaymentTypes);

            // The selection goes back to PaymentTypeComponent.SelectedPaymentType, the same
            // component that supplies the list.
            bindingSet.Bind(paymentTypeSpinner)
                .For(v => v.SelectedItem)
                .To(vm => vm.PaymentTypeComponent.SelectedPaymentType);


            // init currency spinner
            var currencySpinner =
                new MvxAppCompatSpinner(context, null,
                    new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));

            // The currency spinner is added to its container before binding, in the same order as
            // the other two spinners.
            currencyContainer.AddView(currencySpinner);

            // Same order for currencies: the list first, then the selected currency.
            bindingSet.Bind(currencySpinner)
                .For(v => v.ItemsSource)
                .To(vm => vm.Currencies);

            // The chosen currency is held in SelectedCurrency on the view model.
            bindingSet.Bind(currencySpinner)
                .For(v => v.SelectedItem)
                .To(vm => vm.SelectedCurrency);
        }
    }
}
