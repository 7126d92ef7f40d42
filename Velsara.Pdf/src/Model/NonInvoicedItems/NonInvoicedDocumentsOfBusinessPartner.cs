/*
 * A business partner's name with its non-invoiced documents; the list starts empty, so documents
 * can be added directly.
 */
using System.Collections.Generic;

namespace Velsara.Pdf.Model.NonInvoicedItems
{
    public class NonInvoicedDocumentsOfBusinessPartner
    {
        public string BusinessPartnerName { get; set; }

        public List<NonInvoicedDocument> NonInvoicedDocuments { get; set; }

        public NonInvoicedDocumentsOfBusinessPartner()
        {
            this.NonInvoicedDocuments = new List<NonInvoicedDocument>();
        }
    }
}
