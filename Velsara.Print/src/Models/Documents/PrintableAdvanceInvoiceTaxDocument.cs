/*
 * Accountable document with a nullable tax date and the reverse-charge sum required by
 * IPrintableDocumentReverseChargeSupport, the same shape as PrintableCashTransaction.
 */
using System;
using Velsara.Print.DataTypes;
using Velsara.Print.Models.Interfaces;


namespace Velsara.Print.Models.Documents
{
    public class PrintableAdvanceInvoiceTaxDocument : PrintableAccountableDocument, IPrintableDocumentReverseChargeSupport
    {
        public DateTime? DateTax { get; set; }

        public SumItemWithReverseCharge SumItemWithReverseCharge { get; set; }
    }
}
