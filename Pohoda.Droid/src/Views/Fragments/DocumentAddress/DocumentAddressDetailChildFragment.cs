/*
 * Provides the main detail tab of a document address editor. It inflates its own layout and leaves
 * view-model binding and editing to the generic editable child-tab base it specializes.
 */
using Android.Runtime;
using Pohoda.Core.DataTypes;
using Pohoda.Core.ViewModels.DocumentAddresses;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.DocumentAddress
{
    [Register("pohoda.droid.views.fragments.businesspartnerwithoutentitylink.documentaddressdetailchildfragment")]
    public class DocumentAddressDetailChildFragment : EditableChildTabFragmentBase<Core.DataTypes.DocumentAddress,
        DocumentAddressDetailChildViewModel, DocumentAddressViewModel, DocumentAddressInitParameters>
    {
        protected override int LayoutId => Resource.Layout.fragment_documentaddress_detail_child;
    }
}
