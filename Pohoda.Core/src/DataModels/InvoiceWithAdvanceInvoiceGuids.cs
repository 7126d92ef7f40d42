/*
 * Pairs an issued invoice with a sequence of advance invoice Guids, as a plain data holder without
 * persistence attributes.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.DataModels
{
    public class InvoiceWithAdvanceInvoiceGuids
    {
        public IssuedInvoice IssuedInvoice { get; set; }
        public IEnumerable<Guid> AdvanceInvoiceGuids { get; set; }
    }
}
