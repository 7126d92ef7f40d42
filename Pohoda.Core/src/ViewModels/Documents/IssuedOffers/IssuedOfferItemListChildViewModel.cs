/*
 * Item-list child view model for issued offers; it only binds the generic item-list base to the
 * offer's types.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferItemListChildViewModel : DocumentItemListChildViewModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferViewModel, IssuedOfferNumericalSeries, IssuedOfferFactory, IssuedOfferItemViewModel>
    {
    }
}
