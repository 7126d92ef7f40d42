/*
 * Plain document with an order number and date, declared separately from
 * PrintableAccountableDocument.
 */
using System;


namespace Velsara.Print.Models.Documents
{
    public class PrintableIssueSlip : PrintableDocument
    {
        public string NumberOrder { get; set; }

        public DateTime? DateOrder { get; set; }
    }
}
