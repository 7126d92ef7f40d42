/*
 * Parsed signature reference: the target URI and the digest text.
 */
namespace Velsara.Eet.Security.XmlSigning
{
  public class Reference
  {
    public string Uri { get; set; }
    public string DigestValue { get; set; }
  }
}
