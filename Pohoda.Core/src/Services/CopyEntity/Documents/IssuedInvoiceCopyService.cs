/*
 * Binds the generic document copy flow to issued invoices, their detail view model and numerical
 * series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class IssuedInvoiceCopyService : DocumentCopyServiceBase<IssuedInvoice, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie>
    {
    }
}
