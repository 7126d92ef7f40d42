/*
 * Item calculations for issued offers, where no item ever counts as a liquidation item.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class IssuedOfferItemCalculationService
        : DocumentItemCalculationServiceBase<IssuedOffer, IssuedOfferItem>
    {
        protected override bool IsLiquidation(IssuedOfferItem item) => false;
    }
}
