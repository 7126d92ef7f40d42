/*
 * Shared report data for printed documents: payment symbols, issue and due dates, foreign
 * currency, the total with VAT, a QR code image, and the supplier, customer and bank account
 * models.
 */
using System;

namespace Velsara.Pdf.Model
{
    public class DocumentReportBase : ReportBase
    {
        public string SymVar { get; set; }

        public string SymConst { get; set; }

        public DateTime Date { get; set; } // datum vystavení

        public DateTime DateDue { get; set; }

        #region Currency

        public string ForeignCurrencyCode { get; set; }

        public string ForeignCurrencySymbol { get; set; }

        #endregion Currency

        #region Calculations

        public string WebAddress { get; set; }

        public string WebAddressWithHttp { get; set; }

        public decimal TotalPriceWithVat { get; set; }

        /// <summary>
        /// Raw image bytes; this class does not fix their format.
        /// </summary>
        public byte[] QrCode { get; set; }

        #endregion Calculations

        #region Models

        public SupplierModel SupplierModel { get; set; }

        public CustomerModel CustomerModel { get; set; }

        public BankAccountModel BankAccountModel { get; set; }

        #endregion Models
    }
}
