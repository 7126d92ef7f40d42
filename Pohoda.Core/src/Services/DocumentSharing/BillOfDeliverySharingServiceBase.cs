/*
 * Shares a bill-of-delivery PDF for a document. Each concrete subclass supplies GetData, which
 * wraps the document in its own report type. GenerateBillOfDeliveryPdfReport sets the printing
 * culture and has the resolved generator produce the PDF. ShareBillOfDeliveryPdfReport loads the
 * document, generates the report and passes it to the base class's sharing path.
 */
using Pohoda.Core.Interfaces.Print.Pdf;
using System.Threading.Tasks;
using System.Globalization;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Print.Pdf.GeneratorServices;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.DocumentSharing;

public abstract class BillOfDeliverySharingServiceBase<TDocument, TDocumentItem, TBillOfDeliveryPdfReport> :
    DocumentSharingServiceBase<TDocument, TDocumentItem>,
    IBillOfDeliverySharingService<TDocument>
    where TDocument : Document<TDocumentItem>, new()
    where TDocumentItem : DocumentItem, new()
    where TBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<TDocument>
{
    public abstract TBillOfDeliveryPdfReport GetData(TDocument document);

    public async Task<DocumentPrintProcessingResult<TDocument>> ShareBillOfDeliveryPdfReport(TDocument document,
        FileShareTypeEnum shareType, CultureInfo? cultureInfo = null)
    {
        var operationResult = await ExecutionUtils.DoWithExceptionsCatched(async () =>
        {
            // This runs first because GenerateBillOfDeliveryPdfReport reads the Document property
            // that this call sets.
            await InitializeDocumentAndAdditionalInfo(document);
            var report = await GenerateBillOfDeliveryPdfReport(cultureInfo);
            var documentShareInfo = DocumentShareInfo.Create(shareType, report);
            await ShareDocumentReport(documentShareInfo);
        });
        // The document is reported as printed only when the wrapped steps report IsOk; otherwise
        // it comes back as not printed.
        return operationResult.IsOk
            ? DocumentPrintProcessingResult.Printed(document)
            : DocumentPrintProcessingResult.NotPrinted(document);
    }

    public async Task<IBillOfDeliveryPdfReport<TDocument>> GenerateBillOfDeliveryPdfReport(
        CultureInfo? cultureInfo = null)
    {
        // This reads the stored Document rather than an argument, so the document must have been
        // initialized before this call.
        var report = GetData(Document);
        report.PdfPrintingCultureInfo = cultureInfo;
        await Mvx.IoCProvider.Resolve<IPdfReportGeneratorService<TBillOfDeliveryPdfReport>>().GeneratePdfReport(report);

        return report;
    }
}
