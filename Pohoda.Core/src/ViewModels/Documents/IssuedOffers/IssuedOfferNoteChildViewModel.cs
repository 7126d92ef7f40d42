/*
 * Note child view model for issued offers, with no offer-specific behaviour.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferNoteChildViewModel : DocumentNoteChildViewModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferViewModel>
    {
    }
}
