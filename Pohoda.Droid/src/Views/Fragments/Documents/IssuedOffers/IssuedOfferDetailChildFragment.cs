/*
 * Binds the generic document detail child fragment to the issued offer entity, item, detail and
 * parent view models, numerical series, factory and item view model, with an empty body.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;

using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issuedoffers.IssuedOfferDetailChildFragment")]
public class IssuedOfferDetailChildFragment : DocumentDetailChildFragment<Core.DataModels.Documents.IssuedOffer, Core.DataModels.DocumentItems.IssuedOfferItem, IssuedOfferDetailChildViewModel, IssuedOfferViewModel, Core.DataModels.NumericalSeries.IssuedOfferNumericalSeries, Core.DataFactory.IssuedOfferFactory, IssuedOfferItemViewModel>
{
}
