/*
 * Issued offers use the shared document calculation unchanged, and calculation is reported as
 * supported for every offer.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class IssuedOfferCalculationService : DocumentCalculationServiceBase<IssuedOffer, IssuedOfferItem>
    {
        protected override bool IsCalculationSupportedByDocument(IssuedOffer document)
        {
            return true;
        }
    }
}
