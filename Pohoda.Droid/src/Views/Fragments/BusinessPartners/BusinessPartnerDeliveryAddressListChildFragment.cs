/*
 * Gives a business partner's delivery-address tab its layout and, once the base class has set up
 * the view, adds a row divider to that view's recycler list.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Droid.Widgets;
using AndroidX.RecyclerView.Widget;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.BusinessPartners
{
    /// <summary>
    /// Delivery-address tab of a business partner; it adds a divider between list rows.
    /// </summary>
    [Register("pohoda.droid.views.fragments.businesspartners.BusinessPartnerDeliveryAddressListChildFragment")]
    public class BusinessPartnerDeliveryAddressListChildFragment : EntityEditableChildTabFragmentBase<BusinessPartner, BusinessPartnerDeliveryAddressListChildViewModel, BusinessPartnerViewModel, DocumentAddressInitParameters>
    {
        protected override int LayoutId => Resource.Layout.fragment_business_partner_delivery_address_list_child;

        protected override void AdditionalViewCreation(View view)
        {
            // The base setup runs first, so whatever it attaches to the view is already in place
            // before the divider is added.
            base.AdditionalViewCreation(view);

            // Resource.Id.recyclerView must exist in the layout, or AddItemDecoration throws on
            // null.
            MvxRecyclerViewWithMenu recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.recyclerView);
            // A new decoration is added on every call, so if this ran twice for the same list,
            // each row would get two dividers.
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(this.Activity));
        }
    }
}
