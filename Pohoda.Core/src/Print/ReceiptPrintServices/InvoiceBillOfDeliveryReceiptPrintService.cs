/*
 * Provides receipt printing for invoices printed as a bill of delivery. Only the print manager is
 * supplied here, and every call creates a new InvoiceBillOfDeliveryPrintManager; the rest comes
 * from the base class.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class InvoiceBillOfDeliveryReceiptPrintService : BillOfDeliveryReceiptPrintService<Invoice, InvoiceItem,
        PrintableInvoiceBillOfDelivery>
    {
        protected override IPrintManager<PrintableInvoiceBillOfDelivery> CreatePrintManager(Invoice invoice)
        {
            return new InvoiceBillOfDeliveryPrintManager();
        }
    }
}
