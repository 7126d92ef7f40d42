/*
 * Creation states of tax documents for an advance invoice's payments: none, all or only some
 * payments still lacking one, each split by a 15 day boundary, or all payments covered.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum AdvanceInvoiceTaxDocumentCreationStatusEnum
    {
        None,
        AllPaymentsWithoutAdvanceInvoiceTaxDocumentBefore15Days,
        AllPaymentsWithoutAdvanceInvoiceTaxDocumentAfter15Days,
        MorePaymentsButSomeWithoutAdvanceInvoiceTaxDocumentBefore15Days,
        MorePaymentsButSomeWithoutAdvanceInvoiceTaxDocumentAfter15Days,
        AllPaymentsHaveAdvanceInvoiceTaxDocumentCreated
    }
}
