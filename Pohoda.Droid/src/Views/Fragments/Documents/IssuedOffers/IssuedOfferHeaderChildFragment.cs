/*
 * Binds the generic document header child fragment to the issued offer entity, item, header and
 * parent view models, numerical series, factory and item view model, adding nothing.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;

using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issuedoffers.IssuedOfferHeaderChildFragment")]
public class IssuedOfferHeaderChildFragment : DocumentHeaderChildFragmentBase<Core.DataModels.Documents.IssuedOffer, Core.DataModels.DocumentItems.IssuedOfferItem, IssuedOfferHeaderChildViewModel, IssuedOfferViewModel, Core.DataModels.NumericalSeries.IssuedOfferNumericalSeries, Core.DataFactory.IssuedOfferFactory, IssuedOfferItemViewModel>
{
}
