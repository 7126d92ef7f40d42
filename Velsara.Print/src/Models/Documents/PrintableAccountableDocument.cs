/*
 * Adds an order number and an optional order date to the base printable document.
 */
using System;


namespace Velsara.Print.Models.Documents
{
    public class PrintableAccountableDocument : PrintableDocument
    {
        public string NumberOrder { get; set; }

        public DateTime? DateOrder { get; set; }
    }
}
