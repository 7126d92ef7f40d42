/*
 * Base for stock item reports, carrying per-item sales rows and two registration-number flags on
 * top of ReportBase.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Velsara.Common.Interfaces;
using Velsara.Common.Resources;

namespace Velsara.Common.Models
{
    public abstract class StockItemReportBase : ReportBase
    {
        protected StockItemReportBase(IReportHeaderData reportHeaderData, CultureInfo cultureInfo) : base(reportHeaderData, cultureInfo)
        {
        }

        public List<SaleByStockItem> ItemReportList { get; set; }

        /// <summary>
        /// The name is always the localized StockItemReportName. Assigning it throws
        /// NotSupportedException, so code must never set ReportName on these reports.
        /// </summary>
        public override string ReportName
        {
            get => Strings.StockItemReportName;
            set => throw new NotSupportedException();
        }

        public bool HasRegistrationNumber { get; set; }
        public bool ShouldIncludeRegistrationNumber { get; set; }
    }
}
