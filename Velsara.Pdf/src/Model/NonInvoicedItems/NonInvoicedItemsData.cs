/*
 * Layout data for the non-invoiced items report: a title fixed at construction, a created-in
 * label, and the partner groups, which start as an empty list.
 */
using Velsara.Common.Models;
using System.Collections.Generic;

namespace Velsara.Pdf.Model.NonInvoicedItems
{
    public class NonInvoicedItemsData : ReportLayoutData
    {
        public string CreatedInLabel { get; set; }

        public override string ReportName
        {
            get => Resources.PdfStrings.NonInvoicedItems;
            // ReportName is always read from the PDF resources; assigning it throws
            // NotImplementedException.
            set => throw new System.NotImplementedException();
        }

        public string Title { get; }

        public List<NonInvoicedDocumentsOfBusinessPartner> NonInvoicedDocumentsOfBusinessPartners { get; set; }

        public NonInvoicedItemsData(string title)
        {
            this.Title = title;
            this.NonInvoicedDocumentsOfBusinessPartners = new List<NonInvoicedDocumentsOfBusinessPartner>();
        }
    }
}
