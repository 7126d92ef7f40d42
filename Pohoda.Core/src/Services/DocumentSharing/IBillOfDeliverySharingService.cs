/*
 * Adds bill-of-delivery PDFs to document sharing: one method shares the report for a document by
 * share type, and the other generates the report, both with an optional culture. Unlike the share
 * call, generation takes no document argument.
 */
using Pohoda.Core.Interfaces.Print.Pdf;
using System.Globalization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Services.FileSharing;

namespace Pohoda.Core.Services.DocumentSharing
{
    public interface IBillOfDeliverySharingService<TDocument> : IDocumentSharingService<TDocument>
        where TDocument : IDocument
    {
        Task<DocumentPrintProcessingResult<TDocument>> ShareBillOfDeliveryPdfReport(TDocument document, FileShareTypeEnum shareType, CultureInfo cultureInfo = null);
        Task<IBillOfDeliveryPdfReport<TDocument>> GenerateBillOfDeliveryPdfReport(CultureInfo cultureInfo = null);
    }
}
