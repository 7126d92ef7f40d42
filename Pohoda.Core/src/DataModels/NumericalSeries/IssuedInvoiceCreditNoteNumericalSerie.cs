/*
 * Through the Table attribute, this series maps to the same table name as the corrective-document
 * series.
 */
using SQLite;

namespace Pohoda.Core.DataModels.NumericalSeries
{
    [Table(nameof(IssuedInvoiceCorrectiveTaxDocumentNumericalSerie))]    public class IssuedInvoiceCreditNoteNumericalSerie : IssuedInvoiceCorrectiveTaxDocumentNumericalSerieBase
    {
    }
}
