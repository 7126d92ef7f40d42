/*
 * Binds the generic document copy flow to corrective tax documents of issued invoices, their
 * detail view model and their numerical series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentCopyService : DocumentCopyServiceBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie>
    {
    }
}
