namespace Velsara.Calculations.VatCalculation.Constants
{
	public enum VatCalculationMethodEnum
	{
		/// <summary>
		/// Unknown method.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// VAT calculated as rounded coeficient times price with VAT.
		/// </summary>
		RoundedCoefficient = 1,

		/// <summary>
		///  VAT calculated as price with VAT times exact coeficient.
		/// </summary>
		ExactCoefficient = 2
	}
}
