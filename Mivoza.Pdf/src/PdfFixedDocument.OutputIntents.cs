/*
 * Exposes the catalog's /OutputIntents array as a collection. Loading wraps an existing array. The
 * setter stores the collection's array in the catalog, or removes the entry when the value is
 * null.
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
    private PdfOutputIntentCollection outputIntents;

    public PdfOutputIntentCollection OutputIntents
    {
      get { return this.outputIntents; }
      set
      {
        this.outputIntents = value;
        if (this.outputIntents != null)
        {
          this.pdfFile.Catalog[PdfNames.OutputIntents] = this.outputIntents.OutputIntentsArray;
        }
        else
        {
          this.pdfFile.Catalog[PdfNames.OutputIntents] = null;
        }
      }
    }

    private void LoadOutputIntents()
    {
      PdfCosArray intents = this.PdfFile.Catalog[PdfNames.OutputIntents] as PdfCosArray;
      if (intents != null)
      {
        this.outputIntents = new PdfOutputIntentCollection(intents);
      }
    }
  }
}
