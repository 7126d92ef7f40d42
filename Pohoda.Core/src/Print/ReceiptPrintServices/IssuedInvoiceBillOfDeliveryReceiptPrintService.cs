/*
 * Prints issued invoices as a bill of delivery. The bill of delivery base class builds the print
 * model, and the manager is InvoiceBillOfDeliveryPrintManager from the MvvmCross container. The
 * aliases tie IssuedInvoice and its item to the Pohoda data models.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using IssuedInvoice = Pohoda.Core.DataModels.Documents.IssuedInvoice;
using IssuedInvoiceItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItem;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public  class IssuedInvoiceBillOfDeliveryReceiptPrintService :BillOfDeliveryReceiptPrintService<IssuedInvoice, IssuedInvoiceItem, PrintableInvoiceBillOfDelivery>
    {

        protected override IPrintManager<PrintableInvoiceBillOfDelivery> CreatePrintManager(IssuedInvoice issuedInvoice)
        {
            return Mvx.IoCProvider.Resolve<InvoiceBillOfDeliveryPrintManager>();
        }
    }
}
