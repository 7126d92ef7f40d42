/*
 * Binds the generic document copy flow to received invoices, their detail view model and numerical
 * series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class ReceivedInvoiceCopyService : DocumentCopyServiceBase<ReceivedInvoice, ReceivedInvoiceViewModel, ReceivedInvoiceNumericalSerie>
    {
    }
}
