/*
 * Prepares every page for saving; Save and EndSave call it after the XMP update and before font
 * subsets are finalized. Nothing happens when pages were not loaded.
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
    internal void UpdatePageAnnotations()
    {
      //Fix Pages Annotations
      if (this.pages != null)
      {
        for (int i = 0; i < this.Pages.Count; i++)
        {
          this.Pages[i].PrepareForSave();
        }
      }
    }
  }
}
