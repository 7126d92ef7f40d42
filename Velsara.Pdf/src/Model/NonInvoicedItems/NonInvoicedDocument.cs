/*
 * One document in the non-invoiced items report with its items. The constructor creates an empty
 * item list, so callers can add items without a null check.
 */
using System;
using System.Collections.Generic;

namespace Velsara.Pdf.Model.NonInvoicedItems
{
    public class NonInvoicedDocument
    {
        public string DocumentNumber { get; set; }

        public DateTime IssueDate { get; set; }

        public string Text { get; set; }

        public List<NonInvoicedItem> NonInvoicedItems { get; set; }

        public NonInvoicedDocument()
        {
            this.NonInvoicedItems = new List<NonInvoicedItem>();
        }
    }
}
