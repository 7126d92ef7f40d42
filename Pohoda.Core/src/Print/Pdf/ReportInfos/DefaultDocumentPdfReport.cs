/*
 * Concrete document PDF report with no members of its own, usable directly for any IDocument type.
 */
using Pohoda.Core.Interfaces.Print.Pdf;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Print.Pdf.ReportInfos
{
    public class DefaultDocumentPdfReport<TDocument> : DocumentPdfReportBase<TDocument> where TDocument : IDocument
    {
    }
}
