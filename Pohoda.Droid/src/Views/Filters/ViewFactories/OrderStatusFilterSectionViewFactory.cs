/*
 * Builds the order status filter section: five checkbox rows, each tied to a Boolean on the filter
 * that selects one order state, followed by a payment type spinner. The checkbox rows come from
 * template layouts already present in the section layout and are filled by InitCheckbox with an
 * icon, a label and the bound flag. The spinner is created in code and added to its placeholder
 * layout.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class OrderStatusFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<OrderStatusFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.item_section_filter_orderstatus;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, OrderStatusFilterSectionViewModel> set)
        {
            var unfinishedTemplateLayout = view.FindViewById<View>(Resource.Id.orderStatusUnfinishedTemplateLayout);
            var unfinishedAfterEndDateTemplateLayout =
                view.FindViewById<View>(Resource.Id.orderStatusUnfinishedAfterEndDateTemplateLayout);
            var partiallyFinishedTemplateLayout =
                view.FindViewById<View>(Resource.Id.orderStatusPartiallyFinishedTemplateLayout);
            var finishedTemplateLayout = view.FindViewById<View>(Resource.Id.orderStatusFinishedTemplateLayout);
            var permanentOrderLayout = view.FindViewById<View>(Resource.Id.orderStatusPermanentOrderTemplateLayout);

            // Each call binds one independent flag, so several states can be selected together.
            // The icon, label and flag of a row must be changed as a set.
            InitCheckbox(unfinishedTemplateLayout, Resource.Drawable.ic_doc_status_1, SharedStrings.OrderStatusUnfinished,
                set,
                vm => vm.Filter.ShowUnfinished);
            InitCheckbox(unfinishedAfterEndDateTemplateLayout, Resource.Drawable.ic_doc_status_6,
                SharedStrings.OrderStatusUnfinishedAfterEndDateShort, set,
                vm => vm.Filter.ShowUnfinishedAfterEndDate);
            InitCheckbox(partiallyFinishedTemplateLayout, Resource.Drawable.ic_doc_status_3,
                SharedStrings.OrderStatusPartiallyFinished, set,
                vm => vm.Filter.ShowPartiallyFinished);
            InitCheckbox(finishedTemplateLayout, Resource.Drawable.ic_doc_status_2, SharedStrings.OrderStatusFinished,
                set,
                vm => vm.Filter.ShowFinished);
            InitCheckbox(permanentOrderLayout, Resource.Drawable.ic_doc_status_5,
                SharedStrings.OrderStatusPermanentOrder, set,
                vm => vm.Filter.ShowPermanentOrder);

            // Unlike the spinner built by InitSpinnerWithEnum, this spinner has no Enabled
            // binding, so it stays enabled whether or not the section is active.
            var paymentTypeSpinnerLayout = view.FindViewById<LinearLayout>(Resource.Id.paymentTypeSpinnerLayout);
            var paymentTypeTitle = view.FindViewById<TextView>(Resource.Id.paymentTypeTitle);
            paymentTypeTitle.Text = SharedStrings.DocPaymentType;

            // Uses the document-flow item templates, not the plain spinner templates used for date
            // ranges.
            var paymentTypeSpinner = new MvxAppCompatSpinner(context, null,
                new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext))
            {
                ItemTemplateId = Resource.Layout.list_item_pohoda_spinner_document_flow,
                DropDownItemTemplateId = Resource.Layout.spinner_dropdown_item_pohoda_document_flow
            };

            paymentTypeSpinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            paymentTypeSpinnerLayout.AddView(paymentTypeSpinner);
            // Items and selection come from PaymentTypeComponent rather than Filter, so the chosen
            // payment type is held on that component.
            set.Bind(paymentTypeSpinner).For(v => v.ItemsSource).To(vm => vm.PaymentTypeComponent.PaymentTypes);
            set.Bind(paymentTypeSpinner).For(v => v.SelectedItem).To(vm => vm.PaymentTypeComponent.SelectedPaymentType);
        }
    }
}
