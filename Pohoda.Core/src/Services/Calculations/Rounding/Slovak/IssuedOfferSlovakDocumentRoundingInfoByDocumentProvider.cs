using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    /// <summary>
    /// Offers skip the cash check when rounding is copied from another document.
    /// </summary>
    public class IssuedOfferSlovakDocumentRoundingInfoByDocumentProvider : SlovakDocumentRoundingInfoByDocumentProviderBase<IssuedOffer, IssuedOfferItem>
    {
        protected override bool CanCopyRoundingAccordingToPaymentType(IssuedOffer newDocument, IssuedOffer originalDocument)
        {
            // issued offers can't be created as cash, so we can be positive automatic calculation can be used
            return true;
        }
    }
}
