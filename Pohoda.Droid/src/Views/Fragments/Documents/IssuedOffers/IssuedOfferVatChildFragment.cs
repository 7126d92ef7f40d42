/*
 * Binds the generic document VAT child fragment to the issued offer entity, item, VAT and parent
 * view models, numerical series, factory and item view model, with no code added.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;

using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issuedoffers.IssuedOfferVatChildFragment")]
public class IssuedOfferVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.IssuedOffer, Core.DataModels.DocumentItems.IssuedOfferItem, IssuedOfferVatChildViewModel, IssuedOfferViewModel, Core.DataModels.NumericalSeries.IssuedOfferNumericalSeries, Core.DataFactory.IssuedOfferFactory, IssuedOfferItemViewModel>
{
}
