/*
 * Computes document line amounts: a price from quantity, unit price and discount, and a tax base
 * and VAT split of a price. Each input and result is rounded through NumberRoundingService, using
 * the per-value settings stored by InitializeRounding. VAT amounts come from the injected
 * IStwVatCalculationService, which holds the VAT calculation method chosen by
 * InitializeVatCalculationMethod. Both initializers must run before the calculations: without
 * rounding info the shortcut properties throw on null, and without a method the price-with-VAT
 * path throws for Unknown.
 */
using Velsara.Calculations.Constants;
using Velsara.Calculations.DataModels;
using Velsara.Calculations.Interfaces;
using Velsara.Calculations.Rounding.DataModels;
using Velsara.Calculations.Rounding.Services;
using Velsara.Calculations.VatCalculation;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Calculations.VatCalculation.DataModels;
using Velsara.Common.Util;
using Velsara.DependencyInjection;
using System;

namespace Velsara.Calculations.DocumentCalculation
{
	[StwDi.Transient]
	public class StwDocumentCalculationService
	{
		#region Fields

		/// <summary>
		/// Shared by every rounding step here; it throws OverflowException on decimal overflow,
		/// which the public result-returning methods catch.
		/// </summary>
		private readonly NumberRoundingService roundingService;
		/// <summary>
		/// Holds the chosen VAT calculation method as state, so this service's VAT results depend
		/// on what was last passed to InitializeVatCalculationMethod.
		/// </summary>
		private readonly IStwVatCalculationService stwVatCalculationService;

		#endregion

		#region Rounding method shortcuts

		/// <summary>
		/// Stays null until InitializeRounding is called, so every shortcut below throws
		/// NullReferenceException before then.
		/// </summary>
		private StwDocumentRoundingInfo DocumentRoundingInfo { get; set; }
		private NumberRoundingInfo QuantityRoundingInfo => DocumentRoundingInfo.QuantityRoundingInfo;
		private NumberRoundingInfo DiscountPercentageRoundingInfo => DocumentRoundingInfo.DiscountPercentageRoundingInfo;
		private NumberRoundingInfo UnitPriceRoundingInfo => DocumentRoundingInfo.UnitPriceRoundingInfo;
		private NumberRoundingInfo AmountRoundingInfo => DocumentRoundingInfo.AmountRoundingInfo;
		private NumberRoundingInfo VatRoundingInfo => DocumentRoundingInfo.VatRoundingInfo;

		#endregion

		#region Properties

		/// <summary>
		/// Reads Unknown until InitializeVatCalculationMethod has run, because the VAT service's
		/// property starts at the enum default.
		/// </summary>
		public VatCalculationMethodEnum VatCalculationMethod => stwVatCalculationService.VatCalculationMethod;

		#endregion



		#region Constructors

		public StwDocumentCalculationService(NumberRoundingService numberRoundingService, IStwVatCalculationService stwVatCalculationService)
		{
			this.roundingService = numberRoundingService;
			this.stwVatCalculationService = stwVatCalculationService;
		}

		#endregion



		#region Public inicialization methods

		/// <summary>
		/// Replaces the whole rounding configuration; later calls affect every calculation after
		/// them.
		/// </summary>
		public void InitializeRounding(StwDocumentRoundingInfo documentRoundingInfo)
		{
			this.DocumentRoundingInfo = documentRoundingInfo;
		}

		/// <summary>
		/// Initializes VAT calculation method.
		/// </summary>
		public void InitializeVatCalculationMethod(VatCalculationMethodDeterminingInfo parameters)
		{
			// The VAT service keeps the requested method if its country rules accept it for the
			// tax date, and otherwise picks one itself.
			stwVatCalculationService.InitializeCalculationMethod(parameters);
		}

		#endregion



		/// <summary>
		/// Returns the rounded line price, an error with zero when it falls outside the money
		/// column range, or an error with -1 on overflow.
		/// </summary>
		public CommonOperationResult<decimal> CalculatePriceFromUnitPriceAndQuantity(decimal unitPrice, decimal quantity, decimal discount)
		{
			try
			{
				// The inputs are rounded first, so the product is built from the values at their
				// configured precisions rather than from raw input.
				quantity = roundingService.Round(quantity, QuantityRoundingInfo);
				unitPrice = roundingService.Round(unitPrice, UnitPriceRoundingInfo);
				discount = roundingService.Round(discount, DiscountPercentageRoundingInfo);

				// price = quantity * unitPrice * (1 - discount/100)
				decimal amount = quantity * unitPrice;

				// Discount is a percentage; with quantity 3, unit price 9.99 and discount 10,
				// amount 29.97 loses 2.997 to give 26.973, which rounds to 26.97 at precision 0.01
				// (Mathematical).
				if (discount != 0)
				{
					amount -= amount * (discount / 100);
				}

				amount = roundingService.Round(amount, AmountRoundingInfo);

				return this.CheckMoneyRange(amount);
			}
			catch (OverflowException)
			{
				return CommonOperationResult.ErrorWithValue<decimal>("Overflow occurred.", decimal.MinusOne);
			}
		}

		/// <summary>
		/// A null rate or a zero tariff yields zero VAT and the rounded price as tax base;
		/// otherwise VAT is computed first and the tax base is derived from it.
		/// </summary>
		public CommonOperationResult<TaxBaseAndVat> CalculateTaxBaseAndVatFromPrice(decimal price, IVatRate vatRate, bool isVatIncluded)
		{
			var retval = new TaxBaseAndVat();

			try
			{
				// The shortcut keeps the rate's coefficient and tariff out of the calculation when
				// there is no tax to charge.
				if (vatRate == null || vatRate.VatTariff == decimal.Zero)
				{
					retval.Vat = decimal.Zero;
					retval.TaxBase = roundingService.Round(number: price, roundingInfo: AmountRoundingInfo);
				}
				else
				{
					// VAT must come before the tax base, because with VAT included the base is
					// price minus this VAT: price 121 at tariff 21 with the exact coefficient
					// gives VAT 21.00 and base 100.00.
					retval.Vat = this.CalculateVatFromPrice(price, vatRate, isVatIncluded);
					retval.TaxBase = this.CalculateTaxBaseFromPriceAndVat(price, retval.Vat, isVatIncluded);
				}

				return CommonOperationResult.OkWithValue(retval);
			}
			catch (OverflowException ex)
			{
				// On overflow both parts are zeroed so callers never read a half-computed pair;
				// other exceptions, such as an unsupported method, pass through.
				retval.Vat = decimal.Zero;
				retval.TaxBase = decimal.Zero;

				return CommonOperationResult.ErrorWithValue(
					"Overflow occurred.",
					ex,
					retval);
			}
		}

		/// <summary>
		/// Same split as the VAT-included branch above, but without the null or zero-tariff
		/// shortcut and without catching overflow.
		/// </summary>
		public decimal CalculateTaxBaseFromPriceWithVat(decimal priceWithVat, IVatRate vatRate)
		{
			var vat = this.CalculateVatFromPrice(priceWithVat, vatRate, true); //vat from price with vat
			var taxBase = CalculateTaxBaseFromPriceAndVat(priceWithVat, vat, true);

			return taxBase;
		}

		#region Grouped logic

		/// <summary>
		/// Calculates value-added tax from price.
		/// </summary>
		/// <param name="price">Original price.</param>
		/// <param name="vatRate">VAT rate.</param>
		/// <param name="isVatIncluded">VAT included in price, or not.</param>
		public decimal CalculateVatFromPrice(decimal price, IVatRate vatRate, bool isVatIncluded)
		{
			// VAT is rounded with the VAT setting, not the amount setting used for the tax base.
			return CalculateVatFromPrice(price, vatRate, isVatIncluded, VatRoundingInfo);
		}

		/// <summary>
		/// Calculates value-added tax from price.
		/// </summary>
		/// <param name="price">Original price.</param>
		/// <param name="vatRate">VAT rate.</param>
		/// <param name="roundingInfo">Info about rounding.</param>
		/// <param name="isVatIncluded">VAT included in price, or not.</param>
		public decimal CalculateVatFromPrice(decimal price, IVatRate vatRate, bool isVatIncluded, NumberRoundingInfo roundingInfo)
		{
			// Without VAT in the price the result is a plain tariff percentage; only the
			// VAT-included path depends on the chosen calculation method.
			if (!isVatIncluded)
			{
				return stwVatCalculationService.CalculateVatFromPriceWithoutVat(price, vatRate, roundingInfo);
			}
			else
			{
				return stwVatCalculationService.CalculateVatFromPriceWithVat(price, vatRate, roundingInfo);
			}
		}

		public decimal CalculateTaxBaseFromPriceAndVat(decimal price, decimal vat, bool isVatIncluded)
		{
			// The tax base is rounded with the amount setting.
			return CalculateTaxBaseFromPriceAndVat(price, vat, isVatIncluded, AmountRoundingInfo);
		}

		public decimal CalculateTaxBaseFromPriceAndVat(decimal price, decimal vat, bool isVatIncluded, NumberRoundingInfo roundingInfo)
		{
			// When VAT is not included, the price already is the tax base and the VAT argument is
			// ignored.
			decimal taxBase = isVatIncluded
				? price - vat
				: price;

			return roundingService.Round(number: taxBase, roundingInfo: roundingInfo);
		}

		#endregion



		/// <summary>
		/// Test, if money is in acceptable range.
		/// </summary>
		/// <returns>Error result, if money is not in acceptable range.</returns>
		private CommonOperationResult<decimal> CheckMoneyRange(decimal amount)
		{
			// Both bounds are exclusive, so the exact minimum or maximum value is reported as out
			// of bounds.
			if (amount > CalculationConstants.MoneyMinValue && amount < CalculationConstants.MoneyMaxValue)
			{
				return CommonOperationResult.OkWithValue(amount);
			}
			else
			{
				return CommonOperationResult.ErrorWithValue(
					"Money amount is out of supported bounds.",
					decimal.Zero);
			}
		}
	}
}
