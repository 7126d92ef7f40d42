/*
 * Carries the requested VAT calculation method and the document tax date into
 * InitializeCalculationMethod; instances are built only through Create.
 */
using Velsara.Calculations.VatCalculation.Constants;
using System;

namespace Velsara.Calculations.VatCalculation.DataModels
{
	public class VatCalculationMethodDeterminingInfo
	{
		public static VatCalculationMethodDeterminingInfo Create(VatCalculationMethodEnum vatCalculationMethod, DateTime? documentTaxDate)
		{
			return new VatCalculationMethodDeterminingInfo(vatCalculationMethod, documentTaxDate);
		}

		/// <summary>
		/// May be null; the country service then decides whether the requested method alone is
		/// enough.
		/// </summary>
		public DateTime? DocumentTaxDate { get; set; }

		/// <summary>
		/// The method the caller asks for; Unknown is always rejected, so the country service picks
		/// one itself.
		/// </summary>
		public VatCalculationMethodEnum VatCalculationMethod { get; set; }

		private VatCalculationMethodDeterminingInfo(VatCalculationMethodEnum vatCalculationMethod, DateTime? documentTaxDate)
		{
			this.VatCalculationMethod = vatCalculationMethod;
			this.DocumentTaxDate = documentTaxDate;
		}
	}
}
