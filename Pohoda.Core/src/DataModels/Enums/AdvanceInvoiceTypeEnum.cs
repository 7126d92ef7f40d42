/*
 * Advance invoice kinds with fixed values 4 and 6, not zero-based.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum AdvanceInvoiceTypeEnum
    {
        IssuedAdvanceInvoice = 4,
        IssuedProformaInvoice = 6
    }
}
