/*
 * Holds the demands for payment in one currency with their total. TotalAmount is set separately
 * and is not computed here from the list.
 */
using System.Collections.Generic;

namespace Velsara.Pdf.Model.DemandForPayments
{
    public class DemandForPaymentsWithCurrencyModel
    {
        public bool IsForeignCurrency { get; set; }

        public string CurrencyCode { get; set; }

        public decimal TotalAmount { get; set; }

        public List<DemandForPaymentModel> DemandsForPayments { get; set; }
    }
}
