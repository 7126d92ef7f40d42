/*
 * Parsed signature parts that XmlSigner verifies: certificate text, signature value, reference and
 * the SignedInfo element.
 */
using System.Xml.Linq;

namespace Velsara.Eet.Security.XmlSigning
{
  public class Signature
  {
    public string PublicCertificate { get; set; }
    public string SignatureValue { get; set; }
    public Reference Reference { get; set; }
    public XElement SignedInfoElement { get; set; }
  }
}
