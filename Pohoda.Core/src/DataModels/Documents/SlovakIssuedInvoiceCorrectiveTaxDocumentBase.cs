/*
 * Adds no members to the issued corrective tax document base.
 */
namespace Pohoda.Core.DataModels.Documents
{
    public class SlovakIssuedInvoiceCorrectiveTaxDocumentBase : IssuedInvoiceCorrectiveTaxDocumentBase
    {
    }
}
