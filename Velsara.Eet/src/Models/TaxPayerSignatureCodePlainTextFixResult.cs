/*
 * Outcome of the date check; when WasFixApplied is false, the other two properties stay null.
 */
namespace Velsara.Eet.Models
{
    public class TaxPayerSignatureCodePlainTextFixResult
    {
        public bool WasFixApplied { get; set; }
        public TaxPayerSignatureCodeItemStringData FixedTaxPayerSignatureCodeItemStringData { get; set; }
        public SaleIntegrityCodes FixedSaleIntegrityCodes { get; set; }
    }
}
