/*
 * Lists VAT rounding types, each tied through LocalizedDescription to a display text kept in the
 * SupportedVatRoundingType resources.
 */
using Velsara.Calculations.Resources;
using Velsara.Common.Attributes;

namespace Velsara.Calculations.Rounding.Enums
{
	/// <summary>
	/// The explicit numbers fix each member's value, so reordering or inserting members does not
	/// change the numbers of existing ones.
	/// </summary>
	public enum SupportedVatRoundingTypeEnum
	{
		/// <summary>
		/// For every member the resource key is the same text as the member name, so renaming a
		/// member leaves its key unchanged unless the attribute string is edited too.
		/// </summary>
		[LocalizedDescription("None", typeof(SupportedVatRoundingType))]
		None = 0,
		[LocalizedDescription("Math2TenthEveryItem", typeof(SupportedVatRoundingType))]
		Math2TenthEveryItem = 1,
		[LocalizedDescription("Math2HalfEveryItem", typeof(SupportedVatRoundingType))]
		Math2HalfEveryItem = 2,
		[LocalizedDescription("Math2IntEveryItem", typeof(SupportedVatRoundingType))]
		Math2IntEveryItem = 3,
		[LocalizedDescription("NoneEveryRate", typeof(SupportedVatRoundingType))]
		NoneEveryRate = 4,
		[LocalizedDescription("Math2TenthEveryRate", typeof(SupportedVatRoundingType))]
		Math2TenthEveryRate = 5,
		[LocalizedDescription("Math2HalfEveryRate", typeof(SupportedVatRoundingType))]
		Math2HalfEveryRate = 6,
		[LocalizedDescription("Math2IntEveryRate", typeof(SupportedVatRoundingType))]
		Math2IntEveryRate = 7,
		[LocalizedDescription("AutomaticCalculation", typeof(SupportedVatRoundingType))]
		AutomaticCalculation = 8,
		[LocalizedDescription("Mathematics_10ths_Cents", typeof(SupportedVatRoundingType))]
		Mathematics_10ths_Cents = 9,
		[LocalizedDescription("AlgorithmicMidPoint", typeof(SupportedVatRoundingType))]
		AlgorithmicMidPoint = 10,
		[LocalizedDescription("FinancialMidPoint", typeof(SupportedVatRoundingType))]
		FinancialMidPoint = 11,
	}
}
