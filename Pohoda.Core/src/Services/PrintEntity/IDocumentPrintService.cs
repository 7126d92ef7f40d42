/*
 * Prints or shares a document's receipts and PDF reports. SetDocument is the only member that
 * takes the document, and it returns the service interface, so a picker call can follow in the
 * same expression.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.PrintEntity
{
    public interface IDocumentPrintService<in TDocument> where TDocument : IDocument
    {
        IDocumentPrintService<TDocument> SetDocument(TDocument documentToPrint);

        Task ShowPrintReceiptPicker();

        Task ShowSendByEmailPdfReportTypePicker();

        Task ShowSharePdfReportTypePicker();

        Task ShowViewPdfReportTypePicker();
    }
}
