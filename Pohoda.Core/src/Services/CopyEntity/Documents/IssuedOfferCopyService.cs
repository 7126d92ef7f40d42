/*
 * Binds the generic document copy flow to issued offers, their detail view model and numerical
 * series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class IssuedOfferCopyService : DocumentCopyServiceBase<IssuedOffer, IssuedOfferViewModel, IssuedOfferNumericalSeries>
    {
    }
}
