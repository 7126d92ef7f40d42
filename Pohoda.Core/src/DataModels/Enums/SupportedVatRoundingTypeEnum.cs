/*
 * Numbered set of VAT rounding options with None as zero. The explicit values keep each member's
 * number fixed if members are reordered.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum SupportedVatRoundingTypeEnum
    {
        None = 0,
        Math2TenthEveryItem = 1,
        Math2HalfEveryItem = 2,
        Math2IntEveryItem = 3,
        NoneEveryRate = 4,
        Math2TenthEveryRate = 5,
        Math2HalfEveryRate = 6,
        Math2IntEveryRate = 7
    }
}
