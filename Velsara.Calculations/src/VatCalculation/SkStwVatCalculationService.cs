/*
 * Applies the Slovak rules for choosing the VAT calculation method: any known method is accepted
 * whatever the tax date, and ExactCoefficient is used whenever the request is Unknown.
 */
using Velsara.Calculations.Rounding.Services;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Calculations.VatCalculation.DataModels;
using Velsara.DependencyInjection;
using System;

namespace Velsara.Calculations.VatCalculation
{
	/// <summary>
	/// Registered as transient only for the Slovak application environments.
	/// </summary>
	[StwDi.Transient(StwApplicationEnvironmentEnum.Slovak)]
	public class SkStwVatCalculationService : StwVatCalculationServiceBase
	{
		#region Constructors

		public SkStwVatCalculationService(NumberRoundingService numberRoundingService)
			: base(numberRoundingService) { }

		#endregion




		public override bool CanUseVatCalculationMethod(VatCalculationMethodEnum vatCalculationMethod, DateTime? documentTaxDate)
		{
			// Rejecting Unknown is what sends InitializeCalculationMethod to
			// DetermineCalculationMethod.
			if (vatCalculationMethod == VatCalculationMethodEnum.Unknown)
				return false;

			return true;
		}

		protected override VatCalculationMethodEnum DetermineCalculationMethod(VatCalculationMethodDeterminingInfo info)
		{
			// The tax date and requested method are ignored, so this never throws, unlike a
			// fallback that needs a date.
			return VatCalculationMethodEnum.ExactCoefficient;
		}
	}
}
