using Pohoda.Core.DataModels;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Interfaces.Print.Pdf
{
    /// <summary>
    /// PDF report whose data is a document.
    /// </summary>
    public interface IDocumentPdfReport<TDocument> : IPdfReport<TDocument> where TDocument : IDocument
    {
    }
}
