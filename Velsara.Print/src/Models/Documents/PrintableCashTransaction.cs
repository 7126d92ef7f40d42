/*
 * Accountable document with a nullable tax date and a reverse-charge sum, declared as
 * IPrintableDocumentReverseChargeSupport through these two properties.
 */
using System;
using Velsara.Print.DataTypes;
using Velsara.Print.Models.Interfaces;


namespace Velsara.Print.Models.Documents
{
    public class PrintableCashTransaction : PrintableAccountableDocument, IPrintableDocumentReverseChargeSupport
    {
        public DateTime? DateTax { get; set; }

        public SumItemWithReverseCharge SumItemWithReverseCharge { get; set; }
    }
}
