/*
 * Adds the cash box and premises header fields and a reporting period to the layout data that all
 * reports share. The header constructor copies everything from an IReportHeaderData. Subclasses
 * must name their report type.
 */
using System;
using System.Globalization;
using Velsara.Common.Extensions;
using Velsara.Common.Interfaces;
using Velsara.Common.Resources;

namespace Velsara.Common.Models
{
    public abstract class ReportBase : ReportLayoutData
    {
        /// <summary>
        /// Leaves every header field, and the culture, null, so callers fill them through the
        /// setters.
        /// </summary>
        protected ReportBase()
        {
        }

        /// <summary>
        /// Company name and identification number go to the base constructor, and the rest is
        /// copied here. IsCashBoxNameVisible and the period dates keep their defaults.
        /// </summary>
        protected ReportBase(IReportHeaderData reportHeaderData, CultureInfo cultureInfo) : base(reportHeaderData.CompanyName, reportHeaderData.IdentificationNumber, cultureInfo)
        {
            CashBoxName = reportHeaderData.CashBoxName;
            StreetWithNumber = reportHeaderData.StreetWithNumber;
            City = reportHeaderData.City;
            BusinessPremises = reportHeaderData.BusinessPremises;
            CashBoxDescription = reportHeaderData.CashBoxDescription;
        }

        public string CashBoxName { get; set; }

        public string StreetWithNumber { get; set; }

        public string City { get; set; }

        public string BusinessPremises { get; set; }

        public string CashBoxDescription { get; set; }

        public bool IsCashBoxNameVisible { get; set; }

        public DateTime StartOfPeriod { get; set; }

        public DateTime EndOfPeriod { get; set; }

        /// <summary>
        /// SalesReportBase capitalizes this value to build its period-sum label.
        /// </summary>
        protected abstract string ReportTypeName { get; }
    }
}
