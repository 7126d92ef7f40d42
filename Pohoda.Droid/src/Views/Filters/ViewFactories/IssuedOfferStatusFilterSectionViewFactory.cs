/*
 * Builds the status section of the issued-offer filter screen. Seven checkboxes are looked up in
 * the section layout, and each is passed to InitCheckbox with an icon, a shared label and a
 * boolean on the view model's Filter. The statuses cover unfinished, unfinished after end date,
 * sent for approval, partially finished, finished, rejected and permanent. Every status is bound
 * to a different property, so the filter can combine any of them.
 */
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class IssuedOfferStatusFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<IssuedOfferStatusFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.partial_filter_section_issued_offer_status;
        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, IssuedOfferStatusFilterSectionViewModel> set)
        {
            // Each variable keeps the view found under one id, so the flag a box controls depends
            // on these lookups and not on the order of the InitCheckbox calls below.
            var showUnfinished = view.FindViewById(Resource.Id.ShowUnfinishedCheckbox);
            var showUnfinishedAfterEndDate = view.FindViewById(Resource.Id.ShowUnfinishedAfterEndDateCheckbox);
            var showSentForApproval = view.FindViewById(Resource.Id.ShowSentForApprovalCheckbox);
            var showPartiallyFinished = view.FindViewById(Resource.Id.ShowPartiallyFinishedCheckbox);
            var showFinished = view.FindViewById(Resource.Id.ShowFinishedCheckbox);
            var showPermanent = view.FindViewById(Resource.Id.ShowPermanentCheckbox);
            var showRejected = view.FindViewById(Resource.Id.ShowRejectedCheckbox);

            InitCheckbox(showUnfinished, Resource.Drawable.baseline_error_outline_24px, SharedStrings.OrderStatusUnfinished, set, vm => vm.Filter.ShowUnfinished);
            // The short variant of the after-end-date string is used here as the checkbox label.
            InitCheckbox(showUnfinishedAfterEndDate, Resource.Drawable.baseline_error_24px, SharedStrings.OrderStatusUnfinishedAfterEndDateShort, set, vm => vm.Filter.ShowUnfinishedAfterEndDate);
            InitCheckbox(showSentForApproval, Resource.Drawable.hour_glass_empty_24px, SharedStrings.OfferStatusSentForApproval, set, vm => vm.Filter.ShowSentForApproval);
            InitCheckbox(showPartiallyFinished, Resource.Drawable.retweeted_24px, SharedStrings.OrderStatusPartiallyFinished, set, vm => vm.Filter.ShowPartiallyFinished);
            InitCheckbox(showFinished, Resource.Drawable.baseline_check_circle_outline_24px, SharedStrings.OrderStatusFinished, set, vm => vm.Filter.ShowFinished);
            // Rejected is initialised before permanent, the reverse of the lookup order above;
            // each call still receives its own view reference.
            InitCheckbox(showRejected, Resource.Drawable.baseline_thumb_down_24px, SharedStrings.OfferStatusRejected, set, vm => vm.Filter.ShowRejected);
            // Labels mix order status strings with offer-specific ones, and this box binds to
            // ShowPermanentDocument, not a property named after its checkbox id.
            InitCheckbox(showPermanent, Resource.Drawable.baseline_repeat_24px, SharedStrings.OrderStatusPermanentOrder, set, vm => vm.Filter.ShowPermanentDocument);
        }
    }
}
