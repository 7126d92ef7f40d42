/*
 * Builds the document's object model from a new or parsed PdfFile. The base class is initialized
 * first, then each loader reads its part of the catalog, guarded by the feature flags. Pages come
 * first because the outline, form, annotation and named-destination loaders resolve their targets
 * against this.Pages. After loading, the catalog's modified flag is cleared so that edits made
 * while loading do not count as changes. When a parser exists, the next object number and a
 * snapshot of the loaded objects are taken from it.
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
    protected override void InitDocument(PdfFile pdfFile)
    {
      base.InitDocument(pdfFile);
      this.securityHandler = pdfFile.SecurityHandler;
      // Without caller-supplied features, a set built with true is used, but documentFeatures
      // itself stays null, which later makes Save rewrite the whole file instead of appending to
      // it.
      PdfDocumentFeatures features = this.documentFeatures ?? new PdfDocumentFeatures(true);

      pdfFile.Catalog[PdfNames.Perms] = null;

      if (features.EnablePages)
      {
        this.pages = new PdfPageCollection(this, features.EnablePageGraphics, features.EnablePageAnnotations, features.EnableDocumentFormFields);
      }

      this.LoadVersionExtension();

      if (features.EnableDocumentOutline)
      {
        this.LoadOutline();
      }

      if (features.EnablePages && features.EnableDocumentFormFields)
      {
        this.LoadForm(pdfFile.Catalog);
      }

      if (features.EnablePages && features.EnablePageAnnotations)
      {
        this.LoadPageAnnotations();
      }

      if (features.EnableDocumentFileAttachments)
      {
        this.LoadFileAttachments();
      }

      if (features.EnableDocumentNamedDestinations)
      {
        this.LoadNamedDestinations();
      }

      if (features.EnableDocumentJavaScriptFragments)
      {
        this.LoadJavaScriptBlocks();
      }

      this.LoadPageLabelingRanges();

      this.LoadActions();

      this.LoadOutputIntents();

      this.LoadOptionalContentProperties();

      this.LoadDocumentInformation();

      PdfCosDictionary dss = this.pdfFile.Catalog[PdfNames.DSS] as PdfCosDictionary;

      if (dss != null)
      {
        this.documentSecurityStore = new PdfDocumentSecurityStore(dss);
      }

      this.pdfFile.Catalog.IsModified = false;

      // Stays 1 for new documents and for documents opened without explicit features.
      this.nextObjectNumber = 1;

      if (this.documentFeatures != null && this.pdfFile.Parser != null)
      {
        this.nextObjectNumber = this.pdfFile.Parser.NextObjectNumber;
      }

      if (this.pdfFile.Parser != null)
      {
        // cosObjects mirrors the xref table and is indexed by object number; slots with no xref
        // entry stay null.
        this.cosObjects = new PdfCosObject[this.pdfFile.Parser.XrefTable.Length];
        for (int i = 0; i < this.cosObjects.Length; i++)
        {
          if (this.pdfFile.Parser.XrefTable[i] != null)
          {
            this.cosObjects[i] = this.pdfFile.Parser.XrefTable[i].LoadedObject;
          }
        }
      }
    }
  }
}
