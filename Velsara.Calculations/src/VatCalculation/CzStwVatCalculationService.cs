using Velsara.Calculations.Rounding.Services;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Calculations.VatCalculation.DataModels;
using Velsara.DependencyInjection;
using System;

namespace Velsara.Calculations.VatCalculation
{
	/// <summary>
	/// Registered as transient only for the Czech application environments, so each resolution gets
	/// its own instance and its own chosen calculation method.
	/// </summary>
	[StwDi.Transient(StwApplicationEnvironmentEnum.Czech)]
	public class CzStwVatCalculationService : StwVatCalculationServiceBase
	{
		/// <summary>
		/// Dates from the start of the window: before the first only RoundedCoefficient is
		/// accepted, from the second only ExactCoefficient, and between them either.
		/// </summary>
		private static readonly DateTime
			NewVatCalculationMethodStartDate = new DateTime(2019, 4, 1),
			NewVatCalculationMethodForcedStartDate = new DateTime(2019, 10, 1);

		#region Constructors

		public CzStwVatCalculationService(NumberRoundingService numberRoundingService)
			: base(numberRoundingService)
		{

		}

		#endregion

		public override bool CanUseVatCalculationMethod(VatCalculationMethodEnum vatCalculationMethod, DateTime? documentTaxDate)
		{
			// Unknown is never accepted, so InitializeCalculationMethod falls back to
			// DetermineCalculationMethod.
			if (vatCalculationMethod == VatCalculationMethodEnum.Unknown)
				return false;

			if (!documentTaxDate.HasValue) //if document date is not known, accept any known vat calculation method
				return true;

			// ExactCoefficient is rejected for a tax date before the start of the window.
			if (vatCalculationMethod == VatCalculationMethodEnum.ExactCoefficient && documentTaxDate.Value < NewVatCalculationMethodStartDate) //not possible to use new vat calculation method yet
				return false;

			// RoundedCoefficient is rejected for a tax date on or after the forced date.
			if (vatCalculationMethod == VatCalculationMethodEnum.RoundedCoefficient && documentTaxDate.Value >= NewVatCalculationMethodForcedStartDate) //not possible to use old vat calculation method anymore, use new calculation method
				return false;

			return true;
		}

		/// <summary>
		/// Reached only when the requested method is not allowed, so a missing date here means
		/// Unknown was requested without a date.
		/// </summary>
		protected override VatCalculationMethodEnum DetermineCalculationMethod(VatCalculationMethodDeterminingInfo info)
		{
			if (!info.DocumentTaxDate.HasValue)
				throw new Exception("Cannot determine VAT calculation method, document date was not specified.");

			// Inside the window the exact method is preferred; for example a tax date in June of
			// the first year gives ExactCoefficient.
			return info.DocumentTaxDate.Value >= NewVatCalculationMethodStartDate
				? VatCalculationMethodEnum.ExactCoefficient
				: VatCalculationMethodEnum.RoundedCoefficient;
		}
	}
}
