/*
 * Provides the delivery-address tab of a document address editor. The class only supplies its
 * layout; the generic editable child-tab base pairs it with the child view model, parent view
 * model and init parameters.
 */
using Android.Runtime;
using Pohoda.Core.ViewModels.DocumentAddresses;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.DocumentAddress
{
    [Register("pohoda.droid.views.fragments.documentaddress.documentaddressdeliveryaddressdetailchildfragment")]
    public class DocumentAddressDeliveryAddressDetailChildFragment : EditableChildTabFragmentBase<Core.DataTypes.DocumentAddress,
        DocumentDeliveryAddressDetailChildViewModel, DocumentAddressViewModel, DocumentAddressInitParameters>
    {
        protected override int LayoutId => Resource.Layout.fragment_documentaddress_deliveryaddress_detail_child;
    }
}
