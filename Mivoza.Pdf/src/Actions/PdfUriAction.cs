using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions {
  /// <summary>
  /// Reprezents a Pdf form action that resolves a uniform resource identifier.
  /// </summary>
  public class PdfUriAction : PdfAction {
    /// <summary>
    /// Initializes a new instance of pdfactionofuritype.
    /// </summary>
    public PdfUriAction() {
      CosAction[PdfNames.S] = PdfNames.URI;
    }

    /// <summary>
    /// Initializes a new instance of pdfactionofuritype.
    /// </summary>
    public PdfUriAction(string uri)
      : this() {
      URI = uri;
    }

    /// <summary>
    /// Used to initialize the PdfUriAction creating it from the existing Cos dictionary.
    /// </summary>
    /// <param name="cosDictionary">Cos Dictionary.</param>
    internal PdfUriAction(PdfCosDictionary cosDictionary) : base(cosDictionary) {}

    /// <summary>
    /// Gets or sets the Uri to be resolved.
    /// </summary>
    public string URI {
      get {
        string toReturn = "";
        // A URI that is missing or not a string reads as an empty string rather than null.
        PdfCosString sURI = CosAction[PdfNames.URI] as PdfCosString;
        if (sURI != null) {
          // When raw bytes are present they are decoded as UTF-8, which keeps non-ASCII characters
          // that the text form might lose.
          if (sURI.BinaryValue != null) {
            toReturn = System.Text.Encoding.UTF8.GetString(sURI.BinaryValue, 0, sURI.BinaryValue.Length);
          } else {
            toReturn = sURI.Value;
          }
        }
        return toReturn;
      }
      set {
        // Null is rejected because URI is a required entry of a URI action.
        if (value == null) {
          throw new ArgumentNullException("URI");
        }
        CosAction[PdfNames.URI] = new PdfCosString(value);
      }
    }
  }
}
