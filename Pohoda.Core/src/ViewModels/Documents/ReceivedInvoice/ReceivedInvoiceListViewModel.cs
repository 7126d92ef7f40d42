/*
 * Lists received invoices using the list base that supports liquidations and the received-invoice
 * filter model, titled with the shared received-invoice string.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceListViewModel : DocumentWithLiquidationListViewModelBase<DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceAgendaFilterModel>
    {
        public override string Title => SharedStrings.ReceivedInvoiceTitle;
    }
}
