/*
 * Holds one overdue document in a collective demand for payment: its number, variable symbol,
 * amounts, due date, demand date and days after due.
 */
using System;

namespace Velsara.Pdf.Model.DemandForPayments
{
    public class DemandForPaymentModel
    {
        public string DocumentNumber { get; set; } 
        public string VarSym { get; set; }
        public decimal DemandForPaymentAmountInDocumentCurrency { get; set; }
        public string Order { get; set; }
        public int NumberOfDatesAfterDue { get; set; }
        public DateTime DateDue { get; set; }
        public DateTime DemandForPaymentDate { get; set; }
        public decimal AmountToPay { get; set; }
    }
}
