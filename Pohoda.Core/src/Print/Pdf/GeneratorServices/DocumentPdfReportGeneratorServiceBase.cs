/*
 * Adds the steps that every document PDF generator shares: a report title built from a subclass
 * format string and the document number, and a PDF language chosen from the application locale.
 */
using FluentResults;
using Pohoda.Core.DataModels;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Util;

namespace Pohoda.Core.Print.Pdf.GeneratorServices
{
    public abstract class DocumentPdfReportGeneratorServiceBase<TReport, TDocument, TDocumentItem> : PdfReportGeneratorServiceBase<TReport, TDocument>
        where TReport : DocumentPdfReportBase<TDocument>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Subclasses return a format string, and FillReportTitle fills it with the document number
        /// as argument zero.
        /// </summary>
        protected abstract string GetReportTitleFormatString(TReport report);

        protected override void FillReportTitle(TReport report)
        {
            report.ReportTitle = string.Format(GetReportTitleFormatString(report), report.Data.DocumentNumber);
        }

        protected void FillLanguageType(PdfGeneratorParams<TDocument> parameters)
        {
            // Every locale other than Czech yields English.
            parameters.Language = ApplicationLocale.IsCzech
                                      ? Velsara.Pdf.Constants.LanguageTypeEnum.Czech
                                      : Velsara.Pdf.Constants.LanguageTypeEnum.English;
        }
    }
}
