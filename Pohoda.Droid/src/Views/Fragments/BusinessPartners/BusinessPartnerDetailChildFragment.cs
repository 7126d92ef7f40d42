/*
 * Supplies the layout for a business partner's detail tab. All binding and view setup comes from
 * the generic editable child-tab base, which is typed here with the partner entity and its view
 * models.
 */
using Android.Runtime;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.BusinessPartners
{
    [Register("pohoda.droid.views.fragments.businesspartners.BusinessPartnerDetailChildFragment")]
    public class BusinessPartnerDetailChildFragment
        : EntityEditableChildTabFragmentBase<BusinessPartner, BusinessPartnerDetailChildViewModel, BusinessPartnerViewModel, DocumentAddressInitParameters>
    {
        /// <summary>
        /// The base class inflates this layout resource as the tab's content.
        /// </summary>
        protected override int LayoutId => Resource.Layout.fragment_business_partner_detail_info;
    }
}
