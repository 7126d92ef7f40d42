/*
 * Declares unit price calculations for items on documents kept in a foreign currency, each
 * reporting its outcome through a CommonOperationResult. Two methods set the price on an item,
 * while the third takes no item and only returns the computed decimal.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public interface IForeignCurrencyDocumentItemCalculationService : ICalculationService
    {
        /// <summary>
        /// Takes a nullable template unit price, unlike
        /// CalculateDocumentItemUnitPriceInForeignCurrency, which requires a value.
        /// </summary>
        CommonOperationResult CalculateAndSetDocumentItemUnitPrice(IForeignCurrencyDocumentItem documentItem,
            decimal? itemTemplateUnitPrice, SellingPrice sellingPrice, IForeignCurrencyDocument foreignCurrencyDocument);

        CommonOperationResult<decimal> CalculateDocumentItemUnitPriceInForeignCurrency(decimal itemTemplateUnitPrice,
            SellingPrice sellingPrice, IForeignCurrencyDocument foreignCurrencyDocument,
            RoundingInfo unitPriceRoundingInfo = null);

        /// <summary>
        /// Rounding info is optional and defaults to null; the document comes first here, the
        /// reverse of the order in the setter above.
        /// </summary>
        CommonOperationResult RecalculateAndSetDocumentItemUnitPrice(IForeignCurrencyDocument foreignCurrencyDocument,
            IForeignCurrencyDocumentItem foreignCurrencyDocumentItem, RoundingInfo unitPriceRoundingInfo = null);
    }
}
