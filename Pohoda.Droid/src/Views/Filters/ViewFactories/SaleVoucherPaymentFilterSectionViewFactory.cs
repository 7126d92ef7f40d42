/*
 * Builds the payment section of the sale-voucher filter screen. It sets the payment-type caption
 * and creates a spinner in code, then appends it to the content container. The spinner's item list
 * and selection are bound to the view model's PaymentTypeComponent. Two text fields from the
 * layout get From/To hints, and their text is bound to Filter.AmountFrom and Filter.AmountTo
 * through a price converter.
 */
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core;
using Pohoda.Core.Converters;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using Pohoda.Core.Converters.Amounts.Prices;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class SaleVoucherPaymentFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<SaleVoucherPaymentFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.partial_filter_section_sale_voucher_payment;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, SaleVoucherPaymentFilterSectionViewModel> set)
        {
            var contentContainer = view.FindViewById<LinearLayout>(Resource.Id.ContentContainer);
            var paymentTypeTitleTextView = view.FindViewById<TextView>(Resource.Id.PaymentTypeTitleTextView);

            paymentTypeTitleTextView.Text = SharedStrings.DocPaymentType;

            // The MvxAdapter is built on the shared Android binding context, so the two-line item
            // and dropdown templates can bind to each payment type entry.
            var spinner = new MvxAppCompatSpinner(context, null, new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext))
            {
                ItemTemplateId = Resource.Layout.partial_spinner_item_two_lines_with_type_icon,
                DropDownItemTemplateId = Resource.Layout.partial_spinner_dropdown_item_two_lines_with_type_icon
            };
            // Only the left padding is set, indenting the spinner by the medium element margin
            // inside the container.
            spinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            contentContainer.AddView(spinner);


            // ItemsSource supplies the entries and SelectedItem carries the chosen payment type to
            // and from SelectedPaymentType.
            set.Bind(spinner).For(v => v.ItemsSource).To(vm => vm.PaymentTypeComponent.PaymentTypes);
            set.Bind(spinner).For(v => v.SelectedItem).To(vm => vm.PaymentTypeComponent.SelectedPaymentType);

            // From and To amounts
            var amountFromEditText = view.FindViewById<MultiLineTextView>(Resource.Id.FromEditText);
            var amountToEditText = view.FindViewById<MultiLineTextView>(Resource.Id.ToEditText);

            amountFromEditText.Hint = SharedStrings.From;
            amountToEditText.Hint = SharedStrings.To;

            // Text passes through PriceValueConverterBase with a null converter parameter, so the
            // fields show and accept the values of AmountFrom and AmountTo in converted form.
            set.Bind(amountFromEditText).For(v => v.BindText()).To(vm => vm.Filter.AmountFrom).WithConversion<PriceValueConverterBase>(null);
            set.Bind(amountToEditText).For(v => v.BindText()).To(vm => vm.Filter.AmountTo).WithConversion<PriceValueConverterBase>(null);
        }
    }
}
