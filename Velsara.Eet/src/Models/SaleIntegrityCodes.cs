/*
 * Holds a sale's signature and security codes, with diagnostic data from computing them.
 */
namespace Velsara.Eet.Models
{
  public class SaleIntegrityCodes
  {
    public string TaxPayerSignatureCode { get; set; }
    public string TaxPayerSecurityCode { get; set; }
    public TaxPayerSignatureCodeDiagnosticData DiagnosticData { get; set; }
  }
}
