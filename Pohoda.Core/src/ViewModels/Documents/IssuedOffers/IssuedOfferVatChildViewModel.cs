/*
 * VAT child view model for issued offers; it only supplies the offer-specific type arguments to
 * the generic VAT base.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferVatChildViewModel : DocumentVatChildViewModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferViewModel, IssuedOfferNumericalSeries, IssuedOfferFactory, IssuedOfferItemViewModel>
    {
    }
}
