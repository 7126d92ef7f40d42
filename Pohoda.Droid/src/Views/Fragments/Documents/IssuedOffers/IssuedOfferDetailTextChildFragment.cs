/*
 * Editable child tab for an issued offer's text, built on the entity tab base with a parent item
 * detail message type; it only supplies its layout resource.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;

using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issuedoffers.IssuedOfferDetailTextChildFragment")]
public class IssuedOfferDetailTextChildFragment : EntityEditableChildTabFragmentBase<Core.DataModels.Documents.IssuedOffer, IssuedOfferDetailTextChildViewModel, IssuedOfferViewModel, Core.ViewModels.Messaging.NavigationParentItemDetail>
{
    /// <summary>
    /// Layout resource the base inflates for this tab in place of any default.
    /// </summary>
    protected override int LayoutId => Resource.Layout.fragment_issuedoffer_detail_text_child;
}
