/*
 * Common base for print managers that turn a data container into printer bytes. It holds the
 * culture and resource lookup for localized captions, fixed-pattern date and time formatting, and
 * small helpers for separator lines and blank lines. The Printer property must be assigned before
 * any byte-producing helper is called, since each one dereferences it. Init sets the culture and
 * locale and may be called at any time, replacing any culture already in use.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Common.Interfaces;
using Velsara.DependencyInjection;
using Velsara.Print.Printers;
using Velsara.Print.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using Velsara.Common.Extensions;

namespace Velsara.Print.Managers
{
    [StwDi.Transient]
    public abstract class BasePrintManager<TDataContainer> : IPrintManager<TDataContainer> where TDataContainer : IPrintDataContainer
    {
        private CultureInfo receiptReportCultureInfo;

        private System.Resources.ResourceManager receiptReportResourceManager;

        public BasePrinter Printer { get; set; }

        protected CultureInfo ReceiptReportCultureInfo
        {
            get
            {
                // Without Init, the first read caches CurrentCulture, so later changes to the
                // thread culture are not picked up; a later Init call does replace the cached
                // value.
                return receiptReportCultureInfo ?? (receiptReportCultureInfo = CultureInfo.CurrentCulture);
            }
        }

        public StwApplicationLocaleEnum StwApplicationLocaleEnum { get; set; }

        protected System.Resources.ResourceManager ReceiptReportResourceManager
        {
            get
            {
                return receiptReportResourceManager ?? (receiptReportResourceManager = ReceiptReportStrings.ResourceManager);
            }
        }

        protected string FormatAsNumber(decimal value)
        {
            return value.ToCzString();
        }

        public abstract IEnumerable<byte> GetPrintableData(TDataContainer dataContainer);

        public void Init(CultureInfo cultureInfo, StwApplicationLocaleEnum stwApplicationLocaleEnum)
        {
            receiptReportCultureInfo = cultureInfo;
            StwApplicationLocaleEnum = stwApplicationLocaleEnum;
        }

        protected string GetLocalizedString(string resource)
        {
            // ResourceManager.GetString returns null when the key is missing, so callers may
            // receive null.
            return ReceiptReportResourceManager.GetString(resource, ReceiptReportCultureInfo);
        }

        /// <summary>
        /// A null date prints as an empty string; the pattern pads day and month to two digits, and
        /// the dots are literal separators.
        /// </summary>
        public static string ConvertDateAsPrintableString(DateTime? dateTime)
        {
            return dateTime?.ToString("dd.MM.yyyy") ?? string.Empty;
        }
        public static string ConvertDateAsPrintableString(DateTime dateTime)
        {
            return dateTime.ToString("dd.MM.yyyy");
        }

        public static string ConvertDateAsPrintableString(DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset.ToString("dd.MM.yyyy");
        }

        public static string ConvertDateTimeAsPrintableString(DateTimeOffset dateTimeOffset)
        {
            // HH is the 24-hour clock, so no AM/PM marker is printed.
            return dateTimeOffset.ToString("dd.MM.yyyy HH:mm");
        }

        public static string ConvertTimeAsPrintableString(DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset.ToString("HH:mm");
        }

        public IEnumerable<byte> PrintLineAndLineFeed()
        {
            List<byte> bytes = new List<byte>();

            bytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
            bytes.AddRange(Printer.LineFeed);

            return bytes;
        }

        public IEnumerable<byte> GetEmptyLinesData(int numberEmptyLine)
        {
            List<byte> bytes = new List<byte>();

            // Zero or negative counts yield no line feeds rather than failing.
            if (numberEmptyLine <= 0)
            {
                return bytes;
            }

            for (int i = 0; i < numberEmptyLine; i++)
            {
                bytes.AddRange(Printer.LineFeed);
            }

            return bytes;
        }
    }
}
