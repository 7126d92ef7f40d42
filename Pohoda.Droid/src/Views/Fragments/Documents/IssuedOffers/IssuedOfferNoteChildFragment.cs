/*
 * Note child tab for an issued offer, binding the generic note fragment to the offer entity and
 * its view models.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;

using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issuedoffers.IssuedOfferNoteChildFragment")]
public class IssuedOfferNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.IssuedOffer, IssuedOfferNoteChildViewModel, IssuedOfferViewModel, Core.ViewModels.Messaging.NavigationParentItemDetail>
{
}
