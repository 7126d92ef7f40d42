/*
 * Shared VAT calculation for the country services: InitializeCalculationMethod stores a method,
 * keeping the requested one if the subclass accepts it and otherwise asking the subclass to
 * determine one. VAT from a price with VAT then follows that stored method, while VAT from a price
 * without VAT is always tariff/100 times the price. Every result is rounded with the rounding info
 * the caller passes in.
 */
using Velsara.Calculations.Interfaces;
using Velsara.Calculations.Rounding.DataModels;
using Velsara.Calculations.Rounding.Services;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Calculations.VatCalculation.DataModels;
using System;

namespace Velsara.Calculations.VatCalculation
{
	public abstract class StwVatCalculationServiceBase : IStwVatCalculationService
	{
		#region fields

		private readonly NumberRoundingService roundingService;

		#endregion

		#region Properties

		/// <summary>
		/// Starts as Unknown, which makes CalculateVatFromPriceWithVat throw until
		/// InitializeCalculationMethod has run.
		/// </summary>
		public VatCalculationMethodEnum VatCalculationMethod { get; private set; }

		#endregion

		#region Constructors

		protected StwVatCalculationServiceBase(NumberRoundingService numberRoundingService)
		{
			this.roundingService = numberRoundingService;
		}

		#endregion

		#region IStwVatCalculationService

		public void InitializeCalculationMethod(VatCalculationMethodDeterminingInfo info)
		{
			// The Czech fallback throws when the tax date is null, so an Unknown request with no
			// date fails there; the Slovak fallback always returns ExactCoefficient.
			VatCalculationMethod = CanUseVatCalculationMethod(info.VatCalculationMethod, info.DocumentTaxDate)
				? info.VatCalculationMethod
				: DetermineCalculationMethod(info);
		}

		/// <summary>
		/// Calculates VAT from already known price with VAT.
		/// </summary>
		public decimal CalculateVatFromPriceWithVat(decimal priceWithVat, IVatRate vatRate, NumberRoundingInfo roundingInfo)
		{
			// Only the two known methods are handled; Unknown reaches the default and throws.
			switch (VatCalculationMethod)
			{
				case VatCalculationMethodEnum.RoundedCoefficient:
					return this.CalculateVatFromPriceWithVatWithUsingRoundedCoefficient(priceWithVat, vatRate, roundingInfo);
				case VatCalculationMethodEnum.ExactCoefficient:
					return this.CalculateVatFromPriceWithVatWithUsingExactCoefficient(priceWithVat, vatRate, roundingInfo);
				default:
					throw new Exception($"Unsupported VAT calculation method: {VatCalculationMethod:G}");
			}
		}

		/// <summary>
		/// Calculates VAT from already known price with VAT using rounded coefficient method.
		/// </summary>
		protected decimal CalculateVatFromPriceWithVatWithUsingRoundedCoefficient(decimal priceWithVat, IVatRate vatRate, NumberRoundingInfo roundingInfo)
		{
			// The coefficient comes ready-made from the VAT rate; with an assumed coefficient of
			// 0.1736, price 121 gives 21.0056, which rounds to 21.01 at step 0.01.
			var unroundedVat = priceWithVat * vatRate.Coefficient;
			return roundingService.Round(unroundedVat, roundingInfo);
		}

		/// <summary>
		/// Calculates VAT from already known price with VAT using exact coefficient method.
		/// </summary>
		protected decimal CalculateVatFromPriceWithVatWithUsingExactCoefficient(decimal priceWithVat, IVatRate vatRate, NumberRoundingInfo roundingInfo)
		{
			//new vat calculation method
			var newCoefficient = vatRate.VatTariff / (100 + vatRate.VatTariff);
			// The coefficient is derived from the tariff: at 21 it is 21/121, so price 121 gives
			// 21, which rounds to 21.00.
			return roundingService.Round(priceWithVat * newCoefficient, roundingInfo);
		}

		/// <summary>
		/// Calculates VAT from already known price without VAT.
		/// </summary>
		public decimal CalculateVatFromPriceWithoutVat(decimal priceWithoutVat, IVatRate vatRate, NumberRoundingInfo roundingInfo)
		{
			// The tariff is a percentage: price 100 at tariff 21 gives 21.00 with either
			// calculation method.
			var unroundedVat = priceWithoutVat * (vatRate.VatTariff / 100);
			return roundingService.Round(unroundedVat, roundingInfo);
		}

		#endregion

		#region Abstract methods

		/// <summary>
		/// Subclasses decide which requested methods they accept for a tax date; the answer picks
		/// between keeping the request and determining a method.
		/// </summary>
		public abstract bool CanUseVatCalculationMethod(VatCalculationMethodEnum vatCalculationMethod, DateTime? documentTaxDate);

		#endregion

		#region Protected methods

		/// <summary>
		/// Called only when the request was rejected, so it must return a method the class can
		/// calculate with or throw.
		/// </summary>
		protected abstract VatCalculationMethodEnum DetermineCalculationMethod(VatCalculationMethodDeterminingInfo info);

		#endregion
	}
}
