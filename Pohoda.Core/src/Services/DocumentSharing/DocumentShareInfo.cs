/*
 * Holds what one share operation needs: the share type, the generated PDF report, and optional
 * ISDOC and QR code image files. Create sets the first two, and the sharing service fills in the
 * optional files afterwards when they apply.
 */
using Pohoda.Core.Interfaces.Print.Pdf;
using Pohoda.Core.DataModels;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Services.FileSharing;

namespace Pohoda.Core.Services.DocumentSharing;

public static class DocumentShareInfo
{
    public static DocumentShareInfo<TDocument> Create<TDocument>(FileShareTypeEnum shareType,
        IDocumentPdfReport<TDocument> pdfReport) where TDocument : IDocument
    {
        return new DocumentShareInfo<TDocument>
        {
            FileShareType = shareType,
            PdfReport = pdfReport
        };
    }
}

public class DocumentShareInfo<TDocument> where TDocument : IDocument
{
    public FileShareTypeEnum FileShareType { get; set; }
    public IDocumentPdfReport<TDocument> PdfReport { get; set; }

    /// <summary>
    /// can be null
    /// </summary>
    public FileDetailInfo? IsdocFile { get; set; }

    /// <summary>
    /// can be null
    /// </summary>
    public FileDetailInfo? QrCodeImageFile { get; set; }
}
