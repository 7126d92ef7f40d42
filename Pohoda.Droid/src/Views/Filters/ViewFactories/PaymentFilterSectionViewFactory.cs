/*
 * Builds the payment filter section: a payment date range spinner, three checkboxes for overdue,
 * unpaid and paid documents, and a payment type spinner, followed by the from/to date component.
 * Both spinners are built directly here rather than through InitSpinnerWithEnum. Their items and
 * selection are bound to the filter's date range and to PaymentTypeComponent.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class PaymentFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<PaymentFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.item_section_filter_payment;

        protected override void AddSpecificViews(Context context, View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, PaymentFilterSectionViewModel> set)
        {
            // All placeholders are looked up first. Each must exist in
            // item_section_filter_payment, since the spinners and checkboxes are added into them.
            var dateFromToOwnerLayout = view.FindViewById<LinearLayout>(Resource.Id.dateFromToPartLayout);
            var paymentTypeSpinnerLayout = view.FindViewById<LinearLayout>(Resource.Id.paymentTypeSpinnerLayout);
            var overdueTemplateLayout = view.FindViewById<View>(Resource.Id.paymentOverdueTemplateLayout);
            var notpaidTemplateLayout = view.FindViewById<View>(Resource.Id.paymentNotPaidTemplateLayout);
            var paidTemplateLayout = view.FindViewById<View>(Resource.Id.paymentPaidTemplateLayout);

            var paymentTypeTitle = view.FindViewById<TextView>(Resource.Id.paymentTypeTitle);
            var paymentDateTitle = view.FindViewById<TextView>(Resource.Id.paymentDateTitle);

            // Titles are set once from SharedStrings rather than bound, so they do not change
            // while the view lives.
            paymentTypeTitle.Text = SharedStrings.DocPaymentType;
            paymentDateTitle.Text = SharedStrings.PaymentDate;

            // Built by hand instead of through InitDateFromToSpinner. No Enabled binding is made,
            // so this spinner stays enabled whether or not the filter is active.
            var dateFromToSpinner = new MvxAppCompatSpinner(context, null,
                new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext))
            {
                ItemTemplateId = Resource.Layout.list_item_pohoda_spinner,
                DropDownItemTemplateId = Resource.Layout.spinner_dropdown_item_pohoda
            };
            dateFromToSpinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            dateFromToOwnerLayout.AddView(dateFromToSpinner);

            set.Bind(dateFromToSpinner).For(v => v.ItemsSource).To(vm => vm.Filter.DateFromToFilter.DateRangeTypes);
            set.Bind(dateFromToSpinner).For(v => v.SelectedItem)
                .To(vm => vm.Filter.DateFromToFilter.SelectedDateRangeType);

            // Each checkbox binds its own Boolean, so any combination of overdue, unpaid and paid
            // can be selected.
            InitCheckbox(overdueTemplateLayout, Resource.Drawable.ic_due_not,
                SharedStrings.DocumetDue, set,
                vm => vm.Filter.ShowOverdue);
            InitCheckbox(notpaidTemplateLayout, Resource.Drawable.ic_paid_not,
                SharedStrings.DocumentUnpaid, set,
                vm => vm.Filter.ShowUnpaid);
            InitCheckbox(paidTemplateLayout, Resource.Drawable.ic_paid_partial,
                SharedStrings.DocumentPaid, set,
                vm => vm.Filter.ShowPaid);

            // Same payment type spinner setup as the order status section, bound to
            // PaymentTypeComponent.
            var paymentTypeSpinner = new MvxAppCompatSpinner(context, null,
                new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext))
            {
                ItemTemplateId = Resource.Layout.list_item_pohoda_spinner_document_flow,
                DropDownItemTemplateId = Resource.Layout.spinner_dropdown_item_pohoda_document_flow
            };
            paymentTypeSpinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            paymentTypeSpinnerLayout.AddView(paymentTypeSpinner);
            set.Bind(paymentTypeSpinner).For(v => v.ItemsSource).To(vm => vm.PaymentTypeComponent.PaymentTypes);
            set.Bind(paymentTypeSpinner).For(v => v.SelectedItem).To(vm => vm.PaymentTypeComponent.SelectedPaymentType);

            // The date from/to part is bound by a factory resolved from the MvvmCross IoC
            // container. It is typed with this section's model and view model and uses the same
            // set and view.
            Mvx.IoCProvider.Resolve<DateFromToComponentViewFactory>()
                .BindComponent<PaymentFilterSectionModel, PaymentFilterSectionViewModel>(set, view);
        }
    }
}
