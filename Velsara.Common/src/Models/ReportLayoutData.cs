/*
 * Holds the data every printable report carries: company identity, culture, its own name and a
 * creation timestamp fixed when the object is built.
 */
using System;
using System.Globalization;
using Velsara.Common.Interfaces;

namespace Velsara.Common.Models
{
    public abstract class ReportLayoutData : IPrintDataContainer
    {
        public string CompanyName { get; set; }

        public string IdentificationNumber { get; set; }

        public DateTimeOffset CreationTime { get; }

        public CultureInfo CultureInfo { get; set; }

        /// <summary>
        /// Each report type decides its name and whether it can be set.
        /// </summary>
        public abstract string ReportName { get; set; }

        protected ReportLayoutData()
        {
            // Every constructor chains here, so CreationTime is set exactly once. The local
            // DateTime converts to a DateTimeOffset carrying the local offset.
            CreationTime = DateTime.Now;
        }

        protected ReportLayoutData(CultureInfo cultureInfo) : this()
        {
            CultureInfo = cultureInfo;
        }

        protected ReportLayoutData(string companyName, string identificationNumber, CultureInfo cultureInfo) : this(cultureInfo)
        {
            CompanyName = companyName;
            IdentificationNumber = identificationNumber;
        }
    }
}
