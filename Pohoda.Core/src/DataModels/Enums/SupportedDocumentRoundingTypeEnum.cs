/*
 * Numbered set of document rounding options with None as zero. The explicit values keep each
 * member's number fixed even if members are reordered.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum SupportedDocumentRoundingTypeEnum
    {
        None = 0,
        Math2One = 1,
        Math2Half = 2,
        Math2Tenth = 3,
        Up2One = 4,
        Up2Half = 5,
        Up2Tenth = 6,
        Down2One = 7,
        Down2Half = 8,
        Down2Tenth = 9,
        Math5Cent = 10,
    }
}
