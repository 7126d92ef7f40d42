/*
 * Base for cash-and-valuables status reports, adding a deadline-based period on top of
 * ReportBase's header and period.
 */
using System;
using System.Globalization;
using Velsara.Common.Interfaces;
using Velsara.Common.Models;

namespace Velsara.Common.Models.Reports
{
    public abstract class CashAndValuablesStatusBaseReportBase : ReportBase
    {
        protected CashAndValuablesStatusBaseReportBase(IReportHeaderData reportHeaderData, CultureInfo cultureInfo) : base(reportHeaderData, cultureInfo)
        {
        }

        public DateTime StartOfPeriodForDeadline { get; set; }
        /// <summary>
        /// Nullable, unlike the start, so the end may be absent.
        /// </summary>
        public DateTime? EndOfPeriodForDeadline { get; set; }
    }
}
