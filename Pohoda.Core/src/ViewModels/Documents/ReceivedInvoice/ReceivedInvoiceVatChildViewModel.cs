/*
 * The VAT section for received invoices takes all its behaviour from the generic document VAT
 * base, closed over the received-invoice document, item, series and factory types.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceVatChildViewModel : DocumentVatChildViewModelBase<
        DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceViewModel, ReceivedInvoiceNumericalSerie, ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel
    >
    {
    }
}
