/*
 * Invoice bill-of-delivery report type that adds nothing to its generic base.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;

namespace Pohoda.Core.Print.Pdf.ReportInfos.Invoices
{
    public class InvoiceBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<Invoice>
    {
    }
}
