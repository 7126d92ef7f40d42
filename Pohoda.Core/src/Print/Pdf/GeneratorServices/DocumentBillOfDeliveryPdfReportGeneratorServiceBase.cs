/*
 * Builds the PDF generator input for bill-of-delivery reports over any document type.
 * CreatePdfGeneratorParams packs the report's document, the session company and a context
 * dictionary of user values and two country entries, then attaches the report's printing culture.
 * It passes the object to FillLanguageType and returns it. GetReportTitleFormatString supplies one
 * fixed bill-of-delivery title format and ignores the report argument.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Interfaces.Print.Pdf;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices
{
    public abstract class DocumentBillOfDeliveryPdfReportGeneratorServiceBase<TBillOfDeliveryPdfReport, TDocument, TDocumentItem> : DocumentPdfReportGeneratorServiceBase<TBillOfDeliveryPdfReport, TDocument, TDocumentItem>
        where TBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<TDocument>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        #region Protected Methods

        /// <summary>
        /// The async signature comes from the base override; the body awaits nothing, so the
        /// returned task is already complete when the method returns.
        /// </summary>
        protected override async Task<PdfGeneratorParams<TDocument>> CreatePdfGeneratorParams(TBillOfDeliveryPdfReport report)
        {
            var pdfGeneratorParams = new PdfGeneratorParams<TDocument>
            {
                Data = report.Data,
                Company = App.Session.Company,
                Context = new Dictionary<string, object>()
                {
                    {"UserFullName", App.Session.UserInfo.FullName},
                    {"UserEmail", App.Session.UserInfo.UserName},
                    {"BusinessPartnerCountry", string.Empty},
                    {"BusinessPartnerDeliveryCountry", string.Empty}
                }
            };

            // The initializer above does not set AdditionalData, so this line creates it; without
            // it, the culture assignment on the next line would dereference null.
            pdfGeneratorParams.AdditionalData ??= new PdfAdditionalData();
            pdfGeneratorParams.AdditionalData.PdfPrintingCultureInfo = report.PdfPrintingCultureInfo;

            // Runs after every field above is set, and the same object is returned afterwards.
            FillLanguageType(pdfGeneratorParams);

            return pdfGeneratorParams;
        }

        protected override string GetReportTitleFormatString(TBillOfDeliveryPdfReport report)
        {
            return SharedStrings.BillOfDeliveryNumberOf;
        }

        #endregion Protected Methods
    }
}
