/*
 * Czech rounding provider for issued offers. It follows the base rules, except that rounding is
 * always copied.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class IssuedOfferCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<IssuedOffer, IssuedOfferItem>
    {
        protected override bool CanCopyRoundingAccordingToPaymentType(IssuedOffer newDocument,
            IssuedOffer originalDocument)
        {
            return true;
        }
    }
};
