/*
 * Bundles a sale's integrity codes with its signature-code item string data.
 */
namespace Velsara.Eet.Models
{
  public class SaleIntegrityCodesResult
  {
    public TaxPayerSignatureCodeItemStringData TaxPayerSignatureCodeItemStringData { get; set; }
    public SaleIntegrityCodes IntegrityCodes { get; set; }
  }
}
