/*
 * Loads the catalog name trees for named destinations, JavaScript blocks and file attachments into
 * collections that the save steps later write back.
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
    #region NamedDestinations
    private void LoadNamedDestinations()
    {
      this.namedDestinations = new  Mivoza.Pdf.Destinations.PdfNamedDestinationCollection(this.pdfFile.Catalog, false);
      for (int i = 0; i < this.namedDestinations.Count; i++)
      {
        // Only direct destinations are resolved. The first array element is taken as the target
        // page, the parser maps its object number to a page index, and Page is linked to that
        // entry of this.Pages. A negative index leaves Page unset.
        PdfPageDirectDestination dir = this.namedDestinations[i].Destination as PdfPageDirectDestination;

        if (dir != null)
        {
          PdfCosDictionaryContainer pgDictionary = dir.DestinationArray[0] as PdfCosDictionaryContainer;

          if (pgDictionary != null)
          {
            int pInd = this.pdfFile.Parser.IndexOfPage(pgDictionary.ReadObjectNumber);

            if (pInd >= 0)
            {
              dir.Page = this.Pages[pInd];
            }
          }
        }
      }
    }

    #endregion NamedDestinations

    #region JavaScriptBlocks
    private void LoadJavaScriptBlocks()
    {
      this.javaScriptBlocks = new PdfJavaScriptBlockCollection(this.pdfFile.Catalog);
    }

    #endregion

    #region FileAttachments

    private void LoadFileAttachments()
    {
      // Creates an empty catalog AF entry, when none exists, before the attachments are read.
      if (this.pdfFile.Catalog["/AF"] == null)
      {
        this.pdfFile.Catalog["/AF"] = new PdfCosArray();
      }
      // The collection is built over a catalog that now has an AF entry in every case.
      this.fileAttachments = new PdfDocumentFileAttachmentCollection(this.pdfFile.Catalog);
    }
    #endregion
  }
}
