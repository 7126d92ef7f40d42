/*
 * Foreign-currency unit price service that never takes its rounding from a selling price.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class ForeignCurrencyDocumentItemCalculationServiceWithoutSellingPrice: ForeignCurrencyDocumentItemCalculationService
    {
        protected override SellingPrice GetBasicSellingPrice(SellingPrice sellingPrice)
            => null;
    }
}
