/*
 * Signature-code diagnostics: the plain text, its hex form, and the code in hex.
 */
namespace Velsara.Eet.Models
{
  public class TaxPayerSignatureCodeDiagnosticData
  {
    public string PlainText { get; set; }
    public string PlainTextHexadecimalString { get; set; }
    public string TaxPayerSignatureCodeHexadecimalString { get; set; }
  }
}
