/*
 * Wraps three optional parts of the file in object models: the Info dictionary as document
 * information, the catalog's /ViewerPreferences dictionary, and its /Metadata stream as XMP
 * metadata. Each field is set only when its entry exists with the expected type; otherwise the
 * field keeps its prior value.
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
    private void LoadDocumentInformation()
    {
      if (this.PdfFile.Info != null)
      {
        this.documentInformation = new PdfDocumentInformation(this.PdfFile.Info);
      }
      PdfCosDictionary viewerPreferences = this.PdfFile.Catalog[PdfNames.ViewerPreferences] as PdfCosDictionary;
      if (viewerPreferences != null)
      {
        this.viewerPreferences = new PdfViewerPreferences(viewerPreferences);
      }
      PdfCosStream metadata = this.PdfFile.Catalog[PdfNames.Metadata] as PdfCosStream;
      if (metadata != null)
      {
        this.xmpMetadata = new PdfXmpMetadata(metadata);
      }
    }
  }
}
