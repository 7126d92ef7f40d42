/*
 * Binds the generic document item list fragment to the issued offer types, with the item list
 * child view model as the first type argument; the class body is empty.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;

using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issuedoffers.IssuedOfferItemListChildFragment")]
public class IssuedOfferItemListChildFragment : DocumentItemListFragment<IssuedOfferItemListChildViewModel, Core.DataModels.Documents.IssuedOffer, Core.DataModels.DocumentItems.IssuedOfferItem, IssuedOfferViewModel,Core.DataModels.NumericalSeries.IssuedOfferNumericalSeries, Core.DataFactory.IssuedOfferFactory, IssuedOfferItemViewModel>
{
}
