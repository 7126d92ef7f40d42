/*
 * Describes one certificate: its label, thumbprint, validity window, alias, and whether it is the
 * chosen one.
 */
using System;

namespace Velsara.Eet.Models
{
  public class CertificateInfo
  {
    public bool IsChosen { get; set; }
    public string Label { get; set; }
    public string Thumbprint { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime ValidTo { get; set; }
    public string CertificateAlias { get; set; }
  }
}
