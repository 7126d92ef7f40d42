/*
 * Base for sales reports, holding payment-method breakdowns per sub-period and for the whole
 * period, VAT lines and period-type flags on top of ReportBase.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Velsara.Common.Interfaces;

namespace Velsara.Common.Models
{
    using Resources;

    public abstract class SalesReportBase : ReportBase
    {
        protected SalesReportBase()
        {
        }

        protected SalesReportBase(IReportHeaderData reportHeaderData, CultureInfo cultureInfo) : base(reportHeaderData, cultureInfo)
        {
        }

        public List<SalesByPaymentMethodsPartialReport> PartialReports { get; set; }

        public SalesByPaymentMethodsPartialReport WholePeriodReport { get; set; }

        public List<PrintableVat> PrintableVats { get; set; }

        public bool IsPeriodTypeByDeadline { get; set; }

        public bool IsPeriodTypeByDeadlineAndCurrentState { get; set; }

        public string GetPartialPeriodSumName()
        {
            // Uppercases the first character of ReportTypeName and fills it into the localized
            // PeriodSale format, so "daily" becomes "Daily". An empty ReportTypeName throws on
            // index 0.
            return string.Format(Strings.PeriodSale, string.Concat(char.ToUpper(ReportTypeName[0]), ReportTypeName.Substring(1)));
        }
    }
}
