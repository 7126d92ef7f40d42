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
	}
}
