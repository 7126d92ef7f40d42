namespace Velsara.Calculations.Constants
{
	public static class CalculationConstants
	{
		/// <summary>
		/// Minimum value of amount that fits in database decimal column on T-SQL level: -922_337_203_685_477.5808.
		/// </summary>
		public const decimal MoneyMinValue = -922337203685477.5808m;

		/// <summary>
		/// Maximum value of amount that fits in database decimal column on T-SQL level: 922_337_203_685_477.5807.
		/// </summary>
		public const decimal MoneyMaxValue = 922337203685477.5807m;
	}
}
