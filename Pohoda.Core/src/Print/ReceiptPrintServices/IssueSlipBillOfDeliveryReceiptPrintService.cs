/*
 * Connects issue slips to bill of delivery receipt printing by resolving
 * IssueSlipBillOfDeliveryPrintManager from the MvvmCross container; filling is left to the bill of
 * delivery base class.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class IssueSlipBillOfDeliveryReceiptPrintService : BillOfDeliveryReceiptPrintService<IssueSlip, IssueSlipItem, PrintableIssueSlipBillOfDelivery>
    {

        protected override IPrintManager<PrintableIssueSlipBillOfDelivery> CreatePrintManager(IssueSlip issueSlip)
        {
            return Mvx.IoCProvider.Resolve<IssueSlipBillOfDeliveryPrintManager>();
        }
    }
}
