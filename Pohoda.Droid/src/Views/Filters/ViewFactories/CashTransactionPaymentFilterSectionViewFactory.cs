/*
 * Builds the payment filter section for cash transactions, made of a from/to amount range and two
 * drop-down pickers, one for currency and one for cash register. Labels and hints come from
 * SharedStrings, and the amount fields bind to Filter.AmountFrom and Filter.AmountTo through a
 * price converter. The spinners are created in code and added into placeholder containers from the
 * layout. After that, their item lists and selections are bound to the view model.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using Pohoda.Core.Converters.Amounts.Prices;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class CashTransactionPaymentFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase
        <CashTransactionPaymentFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.filter_section_cash_transaction_payment;

        protected override void AddSpecificViews(Context context, View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, CashTransactionPaymentFilterSectionViewModel> @set)
        {
            var spinnerCurrencyContainer = view.FindViewById<LinearLayout>(Resource.Id.spinnerCurrencyContainer);
            var spinnerCashRegisterContainer = view.FindViewById<LinearLayout>(Resource.Id.spinnerCashRegisterContainer);
            var etPaymentFrom = view.FindViewById<MultiLineTextView>(Resource.Id.etPaymentFrom);
            var etPaymentTo = view.FindViewById<MultiLineTextView>(Resource.Id.etPaymentTo);
            var tvCurrency = view.FindViewById<TextView>(Resource.Id.tvCurrency);
            var tvCashRegister = view.FindViewById<TextView>(Resource.Id.tvCashRegister);

            tvCurrency.Text = SharedStrings.Currency;
            tvCashRegister.Text = SharedStrings.CashRegister;
            etPaymentFrom.Hint = SharedStrings.From;
            etPaymentTo.Hint = SharedStrings.To;
            
            // Both range ends use the same PriceValueConverterBase, so the typed text and the
            // Filter amounts pass through one price conversion.
            set.Bind(etPaymentFrom).For(v => v.BindText())
                .To(vm => vm.Filter.AmountFrom).WithConversion<PriceValueConverterBase>();

            set.Bind(etPaymentTo).For(v => v.BindText())
                .To(vm => vm.Filter.AmountTo).WithConversion<PriceValueConverterBase>();

            // Each spinner gets its own MvxAdapter built with the Android binding context from
            // commonBindingContextOwner. It is given no XML attribute set and appears only once it
            // is added to its container.
            var spinnerCurrency = new MvxAppCompatSpinner(context, null,
                new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
            spinnerCurrencyContainer.AddView(spinnerCurrency);

            // Currencies supplies the choices and SelectedCurrency holds the picked one; the
            // cash-register spinner below repeats the same pairing.
            set.Bind(spinnerCurrency).For(v => v.ItemsSource).To(vm => vm.Currencies);
            set.Bind(spinnerCurrency).For(v => v.SelectedItem).To(vm => vm.SelectedCurrency);

            var spinnerCashRegister = new MvxAppCompatSpinner(context, null,
                new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
            spinnerCashRegisterContainer.AddView(spinnerCashRegister);

            set.Bind(spinnerCashRegister).For(v => v.ItemsSource).To(vm => vm.CashRegisters);
            set.Bind(spinnerCashRegister).For(v => v.SelectedItem).To(vm => vm.SelectedCashRegister);
        }
    }
}
