/*
 * Standard issued offer PDF generator. It only supplies the title format, which is filled with the
 * document number.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedOffer
{
    public class IssuedOfferDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<Pohoda.Core.DataModels.Documents.IssuedOffer, IssuedOfferItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Pohoda.Core.DataModels.Documents.IssuedOffer> report)
        {
            return SharedStrings.IssuedOfferNumberOf;
        }
    }
}
