/*
 * Rows and header for a report that lists documents. Each row holds totals, VAT and paid amounts
 * in both foreign and home currency, plus the due date, payment and demand status, liquidation
 * date and currency details.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Pdf.Constants;
using System;
using System.Collections.Generic;

namespace Velsara.Pdf.Model.ReportOfDocuments
{
    public class ReportOfDocumentModel
    {
        public DateTime Date { get; set; }
        public string DocumentNumber { get; set; }
        public string CustomerName { get; set; }

        #region properties for currency values

        public decimal TotalPriceWithVatInForeignCurrency { get; set; }

        public decimal TotalVatInForeignCurrency { get; set; }

        public decimal AmountPaidInForeignCurrency { get; set; }

        /// <summary>
        /// Derived, not stored: a total of 120.00 with 50.00 paid gives 70.00, and an overpayment
        /// gives a negative amount.
        /// </summary>
        public decimal AmountToPayInForeignCurrency => this.TotalPriceWithVatInForeignCurrency - this.AmountPaidInForeignCurrency;

        public decimal TotalPriceWithVatInHomeCurrency { get; set; }

        public decimal TotalVatInHomeCurrency { get; set; }

        public decimal AmountPaidInHomeCurrency { get; set; }

        /// <summary>
        /// The same subtraction in home currency, independent of the foreign values.
        /// </summary>
        public decimal AmountToPayInHomeCurrency => this.TotalPriceWithVatInHomeCurrency - this.AmountPaidInHomeCurrency;

        #endregion properties for currency values

        public DateTime DateDue { get; set; }
        public DocumentDemandPaymentStatusEnum DocumentDemandPaymentStatus { get; set; }
        public PaymentStatusEnum PaymentStatus { get; set; }
        /// <summary>
        /// Null when no liquidation date is set.
        /// </summary>
        public DateTime? LiquidationDate { get; set; }
        public bool IsExistAnyDeduction { get; set; }

        #region props for currency

        public string CurrencySymbol { get; set; }

        public string CurrencyCode { get; set; }

        public bool IsDocumentInForeignCurrency { get; set; }

        #endregion props for currency

        public DocumentTypeEnum DocumentType { get; set; }
    }

    /// <summary>
    /// The report root holds the rows and one document type for the whole report, while each row
    /// also carries its own DocumentType.
    /// </summary>
    public class ReportOfDocumentsModel : ReportBase
    {
        public List<ReportOfDocumentModel> Documents { get; set; }

        public DocumentTypeEnum DocumentType { get; set; }
    }
}
