/*
 * Contract for documents carrying advance invoice deductions, split into taxed and untaxed parts
 * in domestic and foreign currency, plus read-only deduction totals.
 */
#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IAdvanceInvoiceDeductionPriceSupport
    {
        decimal TaxAdvanceInvoiceDeductionPrice { get; set; }

        decimal TaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }

        decimal NonTaxAdvanceInvoiceDeductionPrice { get; set; }

        decimal NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }

        decimal AdvanceInvoiceDeductionInForeignCurrency { get; }

        decimal AdvanceInvoiceDeduction { get; }
    }
}
