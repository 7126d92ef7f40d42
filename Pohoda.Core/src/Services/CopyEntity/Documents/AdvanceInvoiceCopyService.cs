/*
 * Binds the generic document copy flow to advance invoices, their detail view model and their
 * numerical series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class AdvanceInvoiceCopyService : DocumentCopyServiceBase<AdvanceInvoice, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie>
    {
    }
}
