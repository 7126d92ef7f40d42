/*
 * Prints issue slips as receipts. The print manager is resolved from the IoC container, and the
 * printable copy gets the shared document fields plus the order date and order number.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Util;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class IssueSlipReceiptPrintService : DocumentReceiptPrintService<IssueSlip, IssueSlipItem, PrintableIssueSlip>
    {
        protected override IPrintManager<PrintableIssueSlip> CreatePrintManager(IssueSlip issueSlip)
        {
            return Mvx.IoCProvider.Resolve<IssueSlipPrintManager>();
        }

        protected override void FillPrintableDocument(IssueSlip document, PrintableIssueSlip printableDocument)
        {
            // The base call runs first, so the two order fields are added on top of the shared
            // document fields.
            base.FillPrintableDocument(document, printableDocument);

            printableDocument.DateOrder = document.DateOrder;
            printableDocument.NumberOrder = document.NumberOrder;
        }
    }
}
