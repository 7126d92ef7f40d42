/*
 * Groups the rounding settings for each kind of document value; StwDocumentCalculationService
 * reads the quantity, unit price, discount, amount and VAT entries, and throws on any of those
 * left null.
 */
namespace Velsara.Calculations.Rounding.DataModels
{
	public class StwDocumentRoundingInfo
	{
		public NumberRoundingInfo QuantityRoundingInfo { get; set; }

		public NumberRoundingInfo UnitPriceRoundingInfo { get; set; }

		public NumberRoundingInfo DiscountPercentageRoundingInfo { get; set; }

		public NumberRoundingInfo AmountRoundingInfo { get; set; }

		public NumberRoundingInfo VatRoundingInfo { get; set; }

		public NumberRoundingInfo DocumentTotalAmountInHomeCurrencyRoundingInfo { get; set; }

		public NumberRoundingInfo DocumentTotalAmountInForeignCurrencyRoundingInfo { get; set; }

		public NumberRoundingInfo VatSumRoundingInfo { get; set; }
	}
}
