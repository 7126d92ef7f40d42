/*
 * Abstract document report layer over PdfReportBase that limits the data to IDocument and adds
 * IDocumentPdfReport.
 */
using Pohoda.Core.Interfaces.Print.Pdf;
using MvvmCross;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Print.Pdf.ReportInfos
{
    public abstract class DocumentPdfReportBase<TDocument> : PdfReportBase<TDocument>, IDocumentPdfReport<TDocument> where TDocument : IDocument
    {
    }
}
