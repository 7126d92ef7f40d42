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
using System.IO;

namespace Mivoza.Pdf
{
  /// <summary>
  /// Fixed document used to interact with PDF files and create new ones.
  /// </summary>
  public partial class PdfFixedDocument : PdfDocument
  {
    /// <summary>
    /// Stays null for the parameterless constructor and for stream constructors given no features;
    /// InitDocument and Save both branch on whether it is null.
    /// </summary>
    private PdfDocumentFeatures documentFeatures;

    /// <summary>
    /// Initializes a new instance of the PdfFixedDocument class.
    /// </summary>
    public PdfFixedDocument()
    {
      // The file must exist before InitDocument, which reads the catalog and security handler from
      // it.
      this.pdfFile = new PdfFile();
      this.InitDocument(this.pdfFile);
    }

    /// <summary>
    /// Initializes a new instance of the PdfFixedDocument class from the specified stream.
    /// </summary>
    /// <param name="stream">Stream to read document from.</param>
    public PdfFixedDocument(Stream stream)
      : this(stream, null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfFixedDocument class from the specified stream.
    /// </summary>
    /// <param name="stream">Stream to read document from.</param>
    /// <param name="documentFeatures">Document features indicates the level of document content deserialization.</param>
    public PdfFixedDocument(Stream stream, PdfDocumentFeatures documentFeatures)
      : this(stream, null, documentFeatures)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfFixedDocument class from the specified stream.
    /// </summary>
    /// <param name="stream">Stream to read document from.</param>
    /// <param name="password">Document opening passsword.</param>
    public PdfFixedDocument(Stream stream, string password)
      : this(stream, password, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfFixedDocument class from the specified stream.
    /// </summary>
    /// <param name="stream">Stream to read document from.</param>
    /// <param name="password">Document opening passsword.</param>
    /// <param name="documentFeatures">Document features indicates the level of document content deserialization.</param>
    public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures documentFeatures)
    {
      this.pdfFile = new PdfFile(stream, password, documentFeatures);
      // Stored before InitDocument so loading sees the caller's features rather than the full
      // default set.
      this.documentFeatures = documentFeatures;
      this.InitDocument(this.pdfFile);
    }
  }
}
