/*
 * A non-invoiced items report for issue slips, which takes all its layout and content from
 * PdfNonInvoicedItems and adds nothing of its own.
 */
using System.Collections.Generic;
using Velsara.Pdf.Model.NonInvoicedItems;

namespace Velsara.Pdf.PDF
{
    public class PdfNonInvoicedIssueSlipItems : PdfNonInvoicedItems
    {
        public PdfNonInvoicedIssueSlipItems(NonInvoicedItemsData data, Dictionary<string, object> context)
            : base(data, context)
        {
        }
    }
}
