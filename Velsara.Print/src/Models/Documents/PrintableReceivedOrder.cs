/*
 * Print model for a received order, adding a document text and a registration date.
 */
using System;

namespace Velsara.Print.Models.Documents
{
    public class PrintableReceivedOrder : PrintableAccountableDocument
    {
        public string Document { get; set; }

        public DateTimeOffset DateRegistration { get; set; }
    }
}
