/*
 * Generates the standard sale voucher PDF. It titles the PDF with the sale voucher format string
 * and takes the payment type from the first recorded payment instead of IPaymentTypeSupport.
 */
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.SaleVoucher
{
    public class SaleVoucherDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<Pohoda.Core.DataModels.Documents.SaleVoucher, SaleVoucherItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Pohoda.Core.DataModels.Documents.SaleVoucher> report)
        {
            return SharedStrings.SaleVoucherNumberOf;
        }

        /// <summary>
        /// With no payments the result is null, so AddPaymentTypeToPdf leaves the payment name
        /// empty. With several payments only the first one's type is used here, while every
        /// resolvable payment still appears in SaleVoucherPaymentTypes.
        /// </summary>
        protected override PaymentType GetPaymentTypeForPdf(Pohoda.Core.DataModels.Documents.SaleVoucher document)
        {
            var firstSaleVoucherPayment = document.SaleVoucherPayments.FirstOrDefault();
            
            if (firstSaleVoucherPayment == null)
            {
                return null;
            }

            return firstSaleVoucherPayment.GetPaymentType();
        }
    }
}
