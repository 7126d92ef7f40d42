/*
 * Builds the raw printer byte stream for a means-of-payment report. The stream opens with printer
 * init and the character set, then adds the report name, company info, currency, one block per
 * payment means, a signature area and the print-time footer in that fixed order. Entries are
 * grouped by payment name. Each group prints a bold name row, a column header, one row per entry
 * and a bold total row. Column widths come from the longest formatted amount so rows line up under
 * the header.
 */
using Velsara.Common.Models.Reports;
using Velsara.Print.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Print.Managers
{
    public class MeansOfPaymentPrintManager : CommonPrintManagerBase<MeansOfPaymentReportBase>
    {
        public override IEnumerable<byte> GetPrintableData(MeansOfPaymentReportBase meansOfPaymentReport)
        {
            var dataList = new List<byte>();

            // Reset and character-set commands go out before any section bytes, so all following
            // text is printed with that character set.
            dataList.AddRange(Printer.PrinterInit);
            dataList.AddRange(Printer.CharSet);

            dataList.AddRange(GetSectionReportNameAndKasaName(meansOfPaymentReport));
            dataList.AddRange(GetSectionCompanyInfo(meansOfPaymentReport));
            dataList.AddRange(GetSectionCurrency(meansOfPaymentReport));
            dataList.AddRange(GetSectionMeanOfPaymentGroups(meansOfPaymentReport));
            // Unlike the other sections, this one takes no report data and prints the same layout
            // on every report.
            dataList.AddRange(GetSectionResponsiblePerson());
            dataList.AddRange(GetSectionPrintTimeAndCommonFooter(meansOfPaymentReport));

            return dataList;
        }

        /// <summary>
        /// Prints a bold two-column row of the localized currency label and the upper-cased
        /// currency code, then a separator rule.
        /// </summary>
        private IEnumerable<byte> GetSectionCurrency(MeansOfPaymentReportBase meansOfPaymentReport)
        {
            var dataList = new List<byte>();

            dataList.AddRange(Printer.BoldOn);
            dataList.AddRange(GetRowWithTwoColumn(ReceiptReportStrings.Currency + ":", meansOfPaymentReport.CurrencyCode.ToUpper()));
            dataList.AddRange(Printer.BoldOff);
            dataList.AddRange(Printer.LineFeed);

            dataList.AddRange(Printer.GetBytes(Printer.PrintLine()));
            dataList.AddRange(Printer.LineFeed);

            return dataList;
        }

        private IEnumerable<byte> GetSectionMeanOfPaymentGroups(MeansOfPaymentReportBase meansOfPaymentReport)
        {
            var dataList = new List<byte>();
            // GroupBy keeps the order in which each name first appears and the original entry
            // order inside a group, so the blocks print in report order. Names are compared with
            // default string equality, so differently cased names form separate groups.
            var groupList = meansOfPaymentReport.MeanOfPaymentPrintDataList.GroupBy(x => x.MeanOfPaymentName);
            foreach (var group in groupList)
            {
                var meanOfPaymentPrintDataList = group.ToList();
                dataList.AddRange(GetSectionMeanOfPaymentGroup(meanOfPaymentPrintDataList, meansOfPaymentReport));
            }

            return dataList;
        }

        private IEnumerable<byte> GetSectionMeanOfPaymentGroup(List<MeanOfPaymentPrintData> meanOfPaymentPrintDataList, MeansOfPaymentReportBase meansOfPaymentReport)
        {
            var dataList = new List<byte>();
            // This guard keeps First() from throwing if an empty list is ever passed in.
            if (!meanOfPaymentPrintDataList.Any())
            {
                return dataList;
            }

            var meanOfPaymentName = meanOfPaymentPrintDataList.First().MeanOfPaymentName;
            dataList.AddRange(GetSectionMeanOfPaymentNameRow(meanOfPaymentName));

            dataList.AddRange(GetSectionMeanOfPaymentHeaderRow(meansOfPaymentReport));
            dataList.AddRange(GetSectionMeanOfPaymentList(meanOfPaymentPrintDataList, meansOfPaymentReport));
            dataList.AddRange(GetSectionMeanOfPaymentFooterRow(meanOfPaymentPrintDataList, meansOfPaymentReport));

            return dataList;
        }

        private IEnumerable<byte> GetSectionMeanOfPaymentNameRow(string meanOfPaymentName)
        {
            var dataList = new List<byte>();

            dataList.AddRange(Printer.BoldOn);
            dataList.AddRange(Printer.GetBytes(meanOfPaymentName));
            dataList.AddRange(Printer.BoldOff);
            dataList.AddRange(Printer.LineFeed);

            dataList.AddRange(Printer.GetBytes(Printer.PrintLine()));
            dataList.AddRange(Printer.LineFeed);

            return dataList;
        }        

        /// <summary>
        /// Prints the bold column header for a group: value label, pieces label and currency
        /// shortcut.
        /// </summary>
        private IEnumerable<byte> GetSectionMeanOfPaymentHeaderRow(MeansOfPaymentReportBase meansOfPaymentReport)
        {
            var dataList = new List<byte>();

            dataList.AddRange(Printer.BoldOn);
            // The width is taken from the largest amount in the whole report, not just this group,
            // so every group's header gets the same third-column width. The amount is formatted
            // with "N", which uses the current thread culture.
            var maxValue = meansOfPaymentReport.MeanOfPaymentPrintDataList.Max(x => x.Quantity * x.CurrencyValue).ToString("N");
            var minimalLength = meansOfPaymentReport.CurrencyShortcut.Length;
            var valueLongerThanMinLength = maxValue.Length - meansOfPaymentReport.CurrencyShortcut.Length > 3;
            // The third column uses the amount length minus the shortcut length only when that
            // difference exceeds 3, and otherwise the shortcut length. With a three-letter
            // shortcut, "12,345.00" (9 characters) gives 6, while "5.00" (4 characters) gives 1
            // and so falls back to 3.
            var length = valueLongerThanMinLength ? maxValue.Length - meansOfPaymentReport.CurrencyShortcut.Length : minimalLength;
            dataList.AddRange(GetRowWithThreeColumn(ReceiptReportStrings.Value, ReceiptReportStrings.NumberOfPieces, meansOfPaymentReport.CurrencyShortcut,
                ReceiptReportStrings.Value.Length, ReceiptReportStrings.NumberOfPieces.Length, length));
            dataList.AddRange(Printer.BoldOff);
            dataList.AddRange(Printer.LineFeed);

            dataList.AddRange(Printer.GetBytes(Printer.PrintLine()));
            dataList.AddRange(Printer.LineFeed);

            return dataList;
        }

        private IEnumerable<byte> GetSectionMeanOfPaymentList(List<MeanOfPaymentPrintData> meanOfPaymentPrintDataList, MeansOfPaymentReportBase meansOfPaymentReport)
        {
            var dataList = new List<byte>();

            // Row widths come from this group's largest count and largest amount, and the first
            // column is fixed at 5. Counts and denominations use the report culture with space
            // grouping, while amounts use "N" under the current culture.
            var maxQuantity = ConvertToStringWithSpace(meanOfPaymentPrintDataList.Max(x => x.Quantity), meansOfPaymentReport.CultureInfo);
            var maxValue = meanOfPaymentPrintDataList.Max(x => x.Quantity * x.CurrencyValue).ToString("N");
            foreach (var meanOfPaymentPrintData in meanOfPaymentPrintDataList)
            {
                var currencyValue = ConvertToStringWithSpace(meanOfPaymentPrintData.CurrencyValue, meansOfPaymentReport.CultureInfo);
                var quantity = ConvertToStringWithSpace(meanOfPaymentPrintData.Quantity, meansOfPaymentReport.CultureInfo);
                var value = (meanOfPaymentPrintData.Quantity * meanOfPaymentPrintData.CurrencyValue).ToString("N");
                dataList.AddRange(GetRowWithThreeColumn(currencyValue, quantity, value, 5, maxQuantity.Length, maxValue.Length));
                dataList.AddRange(Printer.LineFeed);
            }

            dataList.AddRange(Printer.GetBytes(Printer.PrintLine()));
            dataList.AddRange(Printer.LineFeed);

            return dataList;
        }        

        private IEnumerable<byte> GetSectionMeanOfPaymentFooterRow(List<MeanOfPaymentPrintData> meanOfPaymentPrintDataList, MeansOfPaymentReportBase meansOfPaymentReport)
        {
            var dataList = new List<byte>();

            dataList.AddRange(Printer.BoldOn);
            var totalText = ReceiptReportStrings.Total + " " + meansOfPaymentReport.CurrencyShortcut;
            // Despite its name, this holds the group's total, the sum of CurrencyValue × Quantity,
            // not a maximum.
            var maxValue = meanOfPaymentPrintDataList.Sum(x => x.CurrencyValue * x.Quantity).ToString("N");
            // The padding right-aligns the total on the row. On a 40-character row, "Total abc"
            // (9) and "1,250.00" (8) leave 23 spaces.
            var spacesCount = Printer.NumberOfCharsPrintedOnRow - totalText.Length - maxValue.Length;

            dataList.AddRange(Printer.GetBytes(totalText));
            dataList.AddRange(Printer.GetBytes(Printer.BlankSpace(spacesCount, ' ')));
            dataList.AddRange(Printer.GetBytes(maxValue));
            dataList.AddRange(Printer.BoldOff);
            dataList.AddRange(Printer.LineFeed);

            dataList.AddRange(Printer.GetBytes(Printer.PrintLine()));
            dataList.AddRange(Printer.LineFeed);

            return dataList;
        }

        /// <summary>
        /// Widens the int to decimal so that counts and denominations follow the same grouping
        /// rules.
        /// </summary>
        private string ConvertToStringWithSpace(int intValue, System.Globalization.CultureInfo cultureInfo)
        {
            return ConvertToStringWithSpace((decimal)intValue, cultureInfo);
        }

        private string ConvertToStringWithSpace(decimal decimalValue, System.Globalization.CultureInfo cultureInfo)
        {
            // Formats with the report culture, then inserts a space before each three-character
            // group counted from the end of the string. For example, 2500 becomes "2 500" and
            // 1234567 becomes "1 234 567".
            var convertedDecimalValue = decimalValue.ToString(cultureInfo);
            var resultValue = string.Empty;
            // Values below 1,000 need no grouping, and values from 1,000,000,000 up are returned
            // ungrouped as well.
            if (decimalValue >= 1000000000 || decimalValue < 1000)
            {
                return convertedDecimalValue;
            }

            if (decimalValue >= 1000000)
            {
                var valueOfLastThreeChars = convertedDecimalValue.Substring(convertedDecimalValue.Length - 3, 3);
                var valueOfPreviousToLastThreeChars = convertedDecimalValue.Substring(convertedDecimalValue.Length - 6, 3);
                var restValue = convertedDecimalValue.Substring(0, convertedDecimalValue.Length - 6);
                resultValue = restValue + " " + valueOfPreviousToLastThreeChars + " " + valueOfLastThreeChars;
            }
            else if (decimalValue >= 1000)
            {
                var valueOfLastThreeChars = convertedDecimalValue.Substring(convertedDecimalValue.Length - 3, 3);
                var restValue = convertedDecimalValue.Substring(0, convertedDecimalValue.Length - 3);
                resultValue = restValue + " " + valueOfLastThreeChars;
            }

            return resultValue;
        }

        /// <summary>
        /// Prints the signature area: two blank lines, the responsible-person label, several empty
        /// lines as writing space, a closing rule and two line feeds.
        /// </summary>
        private IEnumerable<byte> GetSectionResponsiblePerson()
        {
            var dataList = new List<byte>();

            dataList.AddRange(Printer.LineFeed);
            dataList.AddRange(Printer.LineFeed);
            dataList.AddRange(Printer.GetBytes(ReceiptReportStrings.ResponsiblePerson + ":"));
            dataList.AddRange(Printer.LineFeed);
            dataList.AddRange(Printer.LineFeed);
            dataList.AddRange(Printer.LineFeed);
            dataList.AddRange(Printer.LineFeed);
            dataList.AddRange(Printer.GetBytes(Printer.PrintLine()));
            dataList.AddRange(Printer.LineFeed);

            dataList.AddRange(Printer.LineFeed);

            return dataList;
        }
    }
}
