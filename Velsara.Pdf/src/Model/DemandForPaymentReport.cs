/*
 * Holds report data for one demand for payment, adding the demanded amount, the days after due and
 * the amount to pay to the shared document report fields.
 */
using System;

namespace Velsara.Pdf.Model
{
    public class DemandForPaymentReport : DocumentReportBase
    {
        public override string ReportName { get; set; }

        public decimal DemandForPaymentAmountInDocumentCurrency { get; set; }

        public string Order { get; set; }

        public DateTime DemandForPaymentDate { get; set; }

        public int NumberOfDatesAfterDue { get; set; }

        public decimal AmountToPay { get; set; }

        public string DemandReportText { get; set; }
    }
}
