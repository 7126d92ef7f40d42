/*
 * One flat input row per document item for the non-invoiced items report; document and partner
 * fields repeat on every row of the same document.
 */
using System;

namespace Velsara.Pdf.Model.NonInvoicedItems
{
    public class DataForPdfNonInvoicedItems
    {
        public string DocumentNumber { get; set; }

        public DateTime DocumentIssueDate { get; set; }

        public string DocumentText { get; set; }

        /// <summary>
        /// Nullable; PdfNonInvoicedItemsUtils groups all rows with a null guid as one partner.
        /// </summary>
        public Guid? BusinessPartnerGuid { get; set; }

        public string BusinessPartnerName { get; set; }

        public string DocumentItemCode { get; set; }
        public string DocumentItemText { get; set; }

        public decimal? DocumentItemQuantity { get; set; }
        public decimal? DocumentItemDeliveredToInvoice { get; set; }
        public string DocumentItemUnit { get; set; }
    }
}
