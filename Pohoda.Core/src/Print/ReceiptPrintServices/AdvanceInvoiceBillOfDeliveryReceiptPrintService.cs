using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.ReceiptPrintServices.Interfaces;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    /// <summary>
    /// Print service for printing AdvanceInvoice as bill of delivery document.
    /// </summary>
    public class AdvanceInvoiceBillOfDeliveryReceiptPrintService : BillOfDeliveryReceiptPrintService<AdvanceInvoice, AdvanceInvoiceItem, PrintableAdvanceInvoiceBillOfDelivery>
    {
    }
}
