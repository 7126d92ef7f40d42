/*
 * Holds per-document-type totals as plain settable properties, in domestic and foreign currency.
 * Advance invoice deductions are split into tax and non-tax amounts, and the model also carries
 * payment state and a due date.
 */
using System;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Data
{
    public class SummaryResultModel
    {
        public int DocumentType { get; set; }
        public decimal NonTaxAdvanceInvoiceDeductionPrice { get; set; }
        public decimal TaxAdvanceInvoiceDeductionPrice { get; set; }
        public decimal NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }
        public decimal TaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalVat { get; set; }
        public decimal TotalPaid { get; set; }
        public decimal TotalPriceInForeignCurrency { get; set; }
        public decimal TotalPriceVatInForeignCurrency { get; set; }
        public decimal TotalPaidInForeignCurrency { get; set; }
        public decimal IsPaid { get; set; }
        public DateTime DateDue { get; set; }
    }
}
