/*
 * Print error bits; 0b11 names the union of the empty-name and return-item errors, and
 * PaymentNotAccepted is 0b100.
 */
namespace Pohoda.Core.DataTypes.Enums
{
    public enum PrintErrorTypeEnum
    {
        None = 0b0,
        DocumentItemHasEmptyName = 0b1,
        DocumentItemWithNegativeQuantityHasNotFilledRefIdOrReturnType = 0b10,
        SomeDocumentItemHasEmptyNameOrReturnItemsHasNotFilledRefIdOrReturnType = 0b11,
        PaymentNotAccepted = 0b100,



    }
}
