/*
 * Supplies the title for the standard PDF of an issued corrective tax document. All other
 * behaviour comes from IssuedInvoiceDefaultPdfReportGeneratorServiceBase, which is given the
 * document, item and liquidation types as its three type arguments.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceCorrectiveTaxDocumentDefaultPdfReportGeneratorService : IssuedInvoiceDefaultPdfReportGeneratorServiceBase<Pohoda
                                                                                                                                       .Core.DataModels
                                                                                                                                       .Documents
                                                                                                                                       .IssuedInvoiceCorrectiveTaxDocument
                                                                                                                                       , IssuedInvoiceCorrectiveTaxDocumentItem
                                                                                                                                       , IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
        /// <summary>
        /// FillReportTitle fills this format string with the document number. The returned string
        /// does not depend on the report passed in.
        /// </summary>
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument> report)
        {
            return SharedStrings.IssuedInvoiceCorrectiveTaxDocumentNumberOf;
        }
    }
}
