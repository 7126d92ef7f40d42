/*
 * Holds the sales by payment method for one sub-period, with its dates, label and total sum.
 */
using System;
using System.Collections.Generic;

namespace Velsara.Common.Models
{
    public class SalesByPaymentMethodsPartialReport
    {
        public DateTime StartOfPartialPeriod { get; set; }
        public DateTime EndOfPartialPeriod { get; set; }
        public string TotalSumLabel { get; set; }
        public List<SaleByPaymentMethod> SalesByPaymentMethods { get; set; }
        public decimal TotalSum { get; set; }
    }
}
