/*
 * Pairs a signature code with its diagnostic data.
 */
namespace Velsara.Eet.Models
{
    public class TaxPayerSignatureCodeResult
    {
        public string TaxPayerSignatureCode { get; set; }
        public TaxPayerSignatureCodeDiagnosticData DiagnosticData { get; set; }
    }
}
