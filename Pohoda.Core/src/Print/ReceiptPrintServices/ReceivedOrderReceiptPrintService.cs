/*
 * Prints received orders as receipts. The print manager comes from the IoC container. The
 * printable copy gets the shared document fields, then the order's document text and its date as
 * the registration date.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using System;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class ReceivedOrderReceiptPrintService : DocumentReceiptPrintService<ReceivedOrder, ReceivedOrderItem, PrintableReceivedOrder>
    {
        protected override IPrintManager<PrintableReceivedOrder> CreatePrintManager(ReceivedOrder receivedOrder)
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderPrintManager>();
        }

        protected override void FillPrintableDocument(ReceivedOrder receivedOrder, PrintableReceivedOrder printableReceivedOrder)
        {
            // The base fields are filled first; the received-order fields are then written on top.
            base.FillPrintableDocument(receivedOrder, printableReceivedOrder);

            FillPrintableReceivedOrder(receivedOrder, printableReceivedOrder);
        }

        private void FillPrintableReceivedOrder(ReceivedOrder receivedOrder, PrintableReceivedOrder printableReceivedOrder)
        {
            printableReceivedOrder.Document = receivedOrder.Document;
            // The explicit cast turns the order's Date into the DateTimeOffset that the printable
            // registration date expects.
            printableReceivedOrder.DateRegistration = (DateTimeOffset)receivedOrder.Date;
        }
    }
}
