/*
 * Keeps the document's XMP metadata object and mirrors it into the catalog, so reading the
 * property and reading the catalog's Metadata entry give matching results.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics.OptionalContent;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Standards;
using Mivoza.Pdf.DigitalSignatures;
using IO = System.IO;

namespace Mivoza.Pdf
{
  public partial class PdfFixedDocument
  {
    /// <summary>
    /// Only the XmpMetadata setter keeps this field and the catalog entry in step, so writing the
    /// field directly would let them drift apart.
    /// </summary>
    private PdfXmpMetadata xmpMetadata;

    /// <summary>
    /// Setting null removes the catalog Metadata entry.
    /// </summary>
    public PdfXmpMetadata XmpMetadata
    {
      get
      {
        return this.xmpMetadata;
      }

      set
      {
        this.xmpMetadata = value;

        if (this.xmpMetadata != null)
        {
          this.pdfFile.Catalog[PdfNames.Metadata] = this.xmpMetadata.CosStream;
        }
        else
        {
          this.pdfFile.Catalog[PdfNames.Metadata] = null;
        }
      }
    }
  }
}
