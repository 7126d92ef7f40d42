/*
 * Contract for a country-specific VAT service: a calculation method is chosen once through
 * InitializeCalculationMethod, kept as state, and then governs VAT from prices that include VAT.
 */
using Velsara.Calculations.Interfaces;
using Velsara.Calculations.Rounding.DataModels;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Calculations.VatCalculation.DataModels;
using System;

namespace Velsara.Calculations.VatCalculation
{
	public interface IStwVatCalculationService
	{
		VatCalculationMethodEnum VatCalculationMethod { get; }

		void InitializeCalculationMethod(VatCalculationMethodDeterminingInfo info);

		/// <summary>
		/// Tells whether a requested method is accepted for the given tax date;
		/// InitializeCalculationMethod relies on this to keep or replace the request.
		/// </summary>
		bool CanUseVatCalculationMethod(VatCalculationMethodEnum vatCalculationMethod, DateTime? documentTaxDate);

		decimal CalculateVatFromPriceWithVat(decimal priceWithVat, IVatRate vatRate, NumberRoundingInfo roundingInfo);

		decimal CalculateVatFromPriceWithoutVat(decimal priceWithoutVat, IVatRate vatRate, NumberRoundingInfo roundingInfo);
	}
}
