/*
 * Sale-voucher default PDF report that supplies its own title string and takes the payment type
 * for the PDF from the voucher's payments.
 */
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class SaleVoucherDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<DataModels.Documents.SaleVoucher, SaleVoucherItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.SaleVoucher> report)
        {
            return SharedStrings.SaleVoucherNumberOf;
        }
        
        /// <summary>
        /// Uses only the first payment; a voucher with no payments yields null through the
        /// null-conditional call.
        /// </summary>
        protected override PaymentType GetPaymentTypeForPdf(DataModels.Documents.SaleVoucher document)
        {
            var firstPayment = document.SaleVoucherPayments.FirstOrDefault();

            return firstPayment?.GetPaymentType(null);
        }
    }
}
