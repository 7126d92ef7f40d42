namespace Velsara.Calculations.Rounding.Enums
{
	public enum RoundingMethod
	{
		/// <summary>
		/// Classic rounding.
		/// </summary>
		Mathematical = 0,

		/// <summary>
		/// Round up.
		/// </summary>
		Up = 1,

		/// <summary>
		/// Round down.
		/// </summary>
		Down = 2,

		/// <summary>
		/// No rounding.
		/// </summary>
		NoRounding = 3,

		/// <summary>
		/// Rounding to 5 cent.
		/// </summary>
		RoundingTo5Cent = 4
	}
}
