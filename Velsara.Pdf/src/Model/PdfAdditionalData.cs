using Velsara.Pdf.Constants;
using System.Collections.Generic;
using System.Globalization;

namespace Velsara.Pdf.Model
{
    /// <summary>
    ///  Třída s data, které se načtou a pošlou do pdfka v endpointech
    /// </summary>
    public class PdfAdditionalData
    {
        /// <summary>
        /// Name of the payment type shown on the document; the code below holds the same type as an
        /// enum.
        /// </summary>
        public string PaymentTypeName { get; set; }

        public PaymentTypeEnum PaymentTypeCode { get; set; }

        /// <summary>
        /// Amount to pay for document.
        /// </summary>
        public decimal AmountToPay { get; set; }

        public string UserEmail { get; set; }

        public string ForeignCurrencyCode { get; set; }

        public string ForeignCurrencySymbol { get; set; }

        /// <summary>
        /// Culture used for texts and formatting when the PDF is printed.
        /// </summary>
        public CultureInfo PdfPrintingCultureInfo { get; set; }

        /// <summary>
        /// Png image with qr code.
        /// </summary>
        public byte[] QrCodePng { get; set; }

        /// <summary>
        /// Types of payment, which were used for saleVoucher
        /// </summary>
        public List<SaleVoucherPaymentTypePdfInfo> SaleVoucherPaymentTypes { get; set; }

        /// <summary>
        /// If docuemnt is SALESVOUCHER which refund previous saleVoucher
        /// </summary>
        public bool IsRefundingSaleVoucher { get; set; }
    }
}
