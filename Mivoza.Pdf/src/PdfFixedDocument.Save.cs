/*
 * Writes the document to a stream, either in one Save call or through a BeginSave/EndSave pair.
 * Before writing, both paths run the same update steps, which fold the object model back into the
 * catalog, the page annotations and the fonts. A snapshot of the objects loaded from the source
 * file, indexed by object number, can also be queried here.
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
    private long nextObjectNumber;

    private PdfCosObject[] cosObjects;

    /// <summary>
    /// The steps are ordered: name trees, optional content and XMP are rebuilt before pages are
    /// prepared and font subsets are finalized. A document opened with explicit features is saved
    /// incrementally, appending objects from nextObjectNumber. A new document, or one opened
    /// without features, is rewritten whole, and only that path passes enableObjectCompression.
    /// </summary>
    public override void Save(IO::Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
    {
      this.MergeFormResources();
      this.RemoveEmptyOutlines();
      this.RemoveEmptyPageLabels();
      this.UpdateJavaScriptBlocks();
      this.UpdateNamedDestinations();
      this.UpdateFileAttachments();
      this.UpdateOptionalContentProperties();
      this.UpdateXmpMetadata();
      this.UpdatePageAnnotations();
      this.OnBeforeSave();

      if (securityHandler != null)
      {
        securityHandler.DocumentId = this.id;
        securityHandler.PrepareForSave();
      }

      if (this.documentFeatures == null)
      {
        this.pdfFile.Save(stream, this.id, securityHandler, enableObjectCompression);
      }
      else
      {
        this.pdfFile.SaveIncrementally(stream, this.id, securityHandler, this.nextObjectNumber);
      }

      this.OnAfterSave(stream);
    }

    public void BeginSave(IO::Stream stream)
    {
      this.BeginSave(stream, (PdfSecurityHandler)null);
    }

    /// <summary>
    /// BeginSave has to precede EndSave, which reads saveWriter. Both overloads pass
    /// nextObjectNumber, however the document was opened.
    /// </summary>
    public void BeginSave(IO::Stream stream, PdfSecurityHandler securityHandler)
    {
      if (securityHandler != null)
      {
        securityHandler.DocumentId = this.id;
        securityHandler.PrepareForSave();
      }

      this.saveWriter = this.pdfFile.BeginSave(stream, securityHandler, this.nextObjectNumber);
    }

    public void BeginSave(IO::Stream stream, PdfStandardFormatter standardFormatter)
    {
      this.saveWriter = this.pdfFile.BeginSave(stream, null, this.nextObjectNumber);
      this.saveWriter.StandardFormatter = standardFormatter;
    }

    public void EndSave()
    {
      this.MergeFormResources();
      this.RemoveEmptyOutlines();
      this.RemoveEmptyPageLabels();
      this.UpdateJavaScriptBlocks();
      this.UpdateNamedDestinations();
      this.UpdateFileAttachments();
      this.UpdateOptionalContentProperties();

      // With a standards formatter, the conformance stamp is applied before the XMP update and
      // again after validation.
      if (this.saveWriter.StandardFormatter != null)
      {
        this.saveWriter.StandardFormatter.ApplyConformanceStamp(this);
      }

      this.UpdateXmpMetadata();
      this.UpdatePageAnnotations();

      this.OnBeforeSave();

      if (this.saveWriter.StandardFormatter != null)
      {
        this.saveWriter.StandardFormatter.Validate(this, true);
        this.saveWriter.StandardFormatter.ApplyConformanceStamp(this);
      }

      this.pdfFile.EndSave(this.saveWriter, this.id);
      this.OnAfterSave(this.saveWriter.Output);
    }

		public int GetCosObjectCount ()
		{
      int Length = 0;

			if (this.cosObjects != null )
      {
        Length = this.cosObjects.Length;
      }

			return Length;
		}

		/// <summary>
		/// objectNumber indexes the snapshot directly. Numbers at or past its length, and any
		/// number for a document without a parser, return null. Example: with 10 entries, number 10
		/// returns null.
		/// </summary>
		public PdfCosObject GetCosObjectByNumber (uint objectNumber)
		{
			PdfCosObject cosObject = null;

			if (this.cosObjects != null && objectNumber < this.cosObjects.Length)
			{
				cosObject = this.cosObjects[objectNumber];
			}

			return cosObject;
		}
  }
}
