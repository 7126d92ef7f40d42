/*
 * Gathers one registration request: header, sale data, signature-code items, integrity codes and
 * the request XML text.
 */
namespace Velsara.Eet.Models
{
  public class SaleRegistrationRequest
  {
    public SaleRegistrationRequestHeader Header { get; set; }
    public SaleData SaleData { get; set; }
    public TaxPayerSignatureCodeItemStringData TaxPayerSignatureCodeItemStringData { get; set; }
    public SaleIntegrityCodes IntegrityCodes { get; set; }
    public string RequestXml { get; set; }
  }
}
