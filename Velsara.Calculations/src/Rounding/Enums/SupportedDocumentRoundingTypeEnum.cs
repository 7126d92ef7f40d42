/*
 * Lists the document rounding types. Each member has a fixed number and a LocalizedDescription
 * attribute, and the attribute's key names the member's display text in the
 * SupportedDocumentRoundingType resource type. A member, its number and its key must therefore
 * change together.
 */
using Velsara.Calculations.Resources;
using Velsara.Common.Attributes;

namespace Velsara.Calculations.Rounding.Enums
{
	/// <summary>
	/// The numeric values may be stored, so existing members must keep their numbers; the names
	/// double as resource keys.
	/// </summary>
	public enum SupportedDocumentRoundingTypeEnum
	{
		/// <summary>
		/// The first argument must match a property name in SupportedDocumentRoundingType, or the
		/// localized description lookup fails.
		/// </summary>
		[LocalizedDescription("None", typeof(SupportedDocumentRoundingType))]
		None = 0,
		/// <summary>
		/// Each key repeats its member's name exactly, so renaming a member also means renaming its
		/// key and the matching resource property.
		/// </summary>
		[LocalizedDescription("Math2One", typeof(SupportedDocumentRoundingType))]
		Math2One = 1,
		[LocalizedDescription("Math2Half", typeof(SupportedDocumentRoundingType))]
		Math2Half = 2,
		[LocalizedDescription("Math2Tenth", typeof(SupportedDocumentRoundingType))]
		Math2Tenth = 3,
		[LocalizedDescription("Up2One", typeof(SupportedDocumentRoundingType))]
		Up2One = 4,
		[LocalizedDescription("Up2Half", typeof(SupportedDocumentRoundingType))]
		Up2Half = 5,
		[LocalizedDescription("Up2Tenth", typeof(SupportedDocumentRoundingType))]
		Up2Tenth = 6,
		[LocalizedDescription("Down2One", typeof(SupportedDocumentRoundingType))]
		Down2One = 7,
		[LocalizedDescription("Down2Half", typeof(SupportedDocumentRoundingType))]
		Down2Half = 8,
		[LocalizedDescription("Down2Tenth", typeof(SupportedDocumentRoundingType))]
		Down2Tenth = 9,
		[LocalizedDescription("Math5Cent", typeof(SupportedDocumentRoundingType))]
		Math5Cent = 10,
		[LocalizedDescription("Math1X", typeof(SupportedDocumentRoundingType))]
		Math1X = 11,
		[LocalizedDescription("Math2X", typeof(SupportedDocumentRoundingType))]
		Math2X = 12,
		[LocalizedDescription("Math10X", typeof(SupportedDocumentRoundingType))]
		Math10X = 13,
		[LocalizedDescription("Math50X", typeof(SupportedDocumentRoundingType))]
		Math50X = 14,
		[LocalizedDescription("Math100X", typeof(SupportedDocumentRoundingType))]
		Math100X = 15,
		[LocalizedDescription("Math500X", typeof(SupportedDocumentRoundingType))]
		Math500X = 16,
		[LocalizedDescription("Math10X50", typeof(SupportedDocumentRoundingType))]
		Math10X50 = 17,
		/// <summary>
		/// The key keeps the underscore exactly as the member name spells it, unlike the shorter
		/// Math-prefixed members above.
		/// </summary>
		[LocalizedDescription("Mathematics_1h", typeof(SupportedDocumentRoundingType))]
		Mathematics_1h = 18,
		[LocalizedDescription("Mathematics_50h", typeof(SupportedDocumentRoundingType))]
		Mathematics_50h = 19,
		[LocalizedDescription("Mathematics_RealSk", typeof(SupportedDocumentRoundingType))]
		Mathematics_RealSk = 20,
		/// <summary>
		/// This member has its own number and key, separate from None, so a check for None does not
		/// match it.
		/// </summary>
		[LocalizedDescription("NoRoundingSk", typeof(SupportedDocumentRoundingType))]
		NoRoundingSk = 21,
		[LocalizedDescription("Significant", typeof(SupportedDocumentRoundingType))]
		Significant = 22,
		[LocalizedDescription("AutoSignificant", typeof(SupportedDocumentRoundingType))]
		AutoSignificant = 23,
		[LocalizedDescription("Whole", typeof(SupportedDocumentRoundingType))]
		Whole = 24,
		/// <summary>
		/// Numbers run from 0 to 25 with no gaps, so a new member would take 26. The trailing comma
		/// lets a member be added after this one without editing this line.
		/// </summary>
		[LocalizedDescription("FinancialRounding", typeof(SupportedDocumentRoundingType))]
		FinancialRounding = 25,
	}
}
