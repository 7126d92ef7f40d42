/*
 * List view model for issued offers, binding the generic document list to offers and their agenda
 * filter.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferListViewModel : DocumentListViewModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferAgendaFilterModel>
    {
        public override string Title => SharedStrings.IssuedOfferListTitle;
    }
}
