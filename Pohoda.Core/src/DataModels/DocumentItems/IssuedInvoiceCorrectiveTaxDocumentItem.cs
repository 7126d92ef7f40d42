/*
 * Corrective tax document item stored in InvoiceItem, inheriting every issued-invoice member
 * unchanged.
 */
namespace Pohoda.Core.DataModels.DocumentItems
{
    [SQLite.Table("InvoiceItem")]
    public class IssuedInvoiceCorrectiveTaxDocumentItem : IssuedInvoiceItemBase
    {
    }
}
