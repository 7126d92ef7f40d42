/*
 * Extends the liquidation document with the tax date and reverse-charge sum that the other
 * IPrintableDocumentReverseChargeSupport types also carry. It adds deduction amounts for tax and
 * non-tax advance invoices, each kept in home and foreign currency, all as plain settable data.
 */
using System;
using Velsara.Print.DataTypes;
using Velsara.Print.Models.Interfaces;


namespace Velsara.Print.Models.Documents
{
      public class PrintableInvoice : PrintableDocumentWithLiquidations, IPrintableDocumentReverseChargeSupport
      {
            public DateTime? DateTax { get; set; }

            public SumItemWithReverseCharge SumItemWithReverseCharge { get; set; }

            public decimal TaxAdvanceInvoiceDeductionPrice { get; set; }

            public decimal TaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }

            public decimal NonTaxAdvanceInvoiceDeductionPrice { get; set; }

            public decimal NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }
      }
}
