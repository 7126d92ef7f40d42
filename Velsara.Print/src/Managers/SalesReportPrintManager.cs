/*
 * Builds the raw printer byte stream for a sales report. The stream starts with printer init and
 * charset, then the report and register names and the company info. One block follows per partial
 * period, then an optional whole-period block, an optional VAT recapitulation and the footer. Each
 * period block has a bold date-range header, a column header, one row per payment method and a
 * bold total. Column positions rely on endPositionOfSecondColumn, which GetPrintableData sets from
 * the row width before any section is built, so the private helpers depend on being called from
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velsara.Common.Models;
using Velsara.Print.Extensions;
using Velsara.Print.Resources;

namespace Velsara.Print.Managers
{
    public class SalesReportPrintManager: CommonPrintManagerBase<SalesReportBase>
    {
        /// <summary>
        /// At or below this row width, deadline-based ranges are split into separate "From" and
        /// "To" lines.
        /// </summary>
        private readonly int minCharsForDateFromToOnTheOneLine = 40;
        /// <summary>
        /// Right edge of the middle column, at two thirds of the row width; it is recomputed on
        /// every print.
        /// </summary>
        private int endPositionOfSecondColumn;
        public override IEnumerable<byte> GetPrintableData(SalesReportBase salesReport)
        {
            List<byte> printableBytes = new List<byte>();
            // Integer division happens first. For 42 chars: 42/3 = 14, then 14*2 = 28. For 32
            // chars: 32/3 = 10, then 10*2 = 20, not 21.
            this.endPositionOfSecondColumn = Printer.NumberOfCharsPrintedOnRow / 3 * 2;
            // Initialisation and charset commands come before any text bytes.
            printableBytes.AddRange(Printer.PrinterInit);
            printableBytes.AddRange(Printer.CharSet);
            printableBytes.AddRange(GetSectionReportNameAndKasaName(salesReport));
            printableBytes.AddRange(GetSectionCompanyInfo(salesReport));
            printableBytes.AddRange(GetPartialPeriods(salesReport));
            printableBytes.AddRange(GetWholePeriod(salesReport));
            printableBytes.AddRange(GetVatReport(salesReport));
            printableBytes.AddRange(GetSectionPrintTimeAndCommonFooter(salesReport));
            return printableBytes;
        }

        /// <summary>
        /// Emits a full header, column header and payment block for each partial report, in list
        /// order.
        /// </summary>
        private IEnumerable<byte> GetPartialPeriods(SalesReportBase salesReport)
        {
            List<byte> printableBytes = new List<byte>();
            foreach (SalesByPaymentMethodsPartialReport salesByPaymentMethodsPartialReport in salesReport.PartialReports)
            {
                // Passing false gives the "PrintDate" title instead of the whole-period title.
                printableBytes.AddRange(this.GetPeriodHeader(salesByPaymentMethodsPartialReport.StartOfPartialPeriod, salesByPaymentMethodsPartialReport.EndOfPartialPeriod, false, salesReport));
                printableBytes.AddRange(this.GetPaymentMethodsHeader());
                printableBytes.AddRange(this.GetPaymentMethods(salesByPaymentMethodsPartialReport));
            }
            return printableBytes;
        }

        /// <summary>
        /// Prints a bold title and a date line or lines, then ends bold and draws a separator.
        /// </summary>
        private IEnumerable<byte> GetPeriodHeader(DateTime startOfPeriod, DateTime endOfPeriod, bool isWholePeriod, SalesReportBase salesReport)
        {
            List<byte> printableBytes = new List<byte>();
            printableBytes.AddRange(Printer.BoldOn);

            printableBytes.AddRange(Printer.FormatLongString(isWholePeriod ? GetLocalizedString("WholePeriodSale") : GetLocalizedString("PrintDate"), true));
            printableBytes.AddRange(Printer.LineFeed);

            // Deadline-based periods include hours and minutes; other period types print the day
            // only.
            string startOfPeriodString = salesReport.IsPeriodTypeByDeadline 
                ? startOfPeriod.ToString("dd.MM.yyyy HH:mm")
                : startOfPeriod.ToString("dd.MM.yyyy");

            string endOfPeriodString = salesReport.IsPeriodTypeByDeadline 
                ? endOfPeriod.ToString("dd.MM.yyyy HH:mm")
                : endOfPeriod.ToString("dd.MM.yyyy");

            // Checked first, so this type prints only the start even when start and end are equal.
            if (salesReport.IsPeriodTypeByDeadlineAndCurrentState)
            {
                string dateFromString = GetLocalizedString("From") + " " + startOfPeriodString;
                printableBytes.AddRange(Printer.FormatLongString(dateFromString, leaveWhitespaceAtEnd: true));
            }
            else if (startOfPeriod == endOfPeriod)
            {
                printableBytes.AddRange(Printer.FormatLongString(startOfPeriodString ?? "", leaveWhitespaceAtEnd: true));
            }
            else if (salesReport.IsPeriodTypeByDeadline && Printer.NumberOfCharsPrintedOnRow <= this.minCharsForDateFromToOnTheOneLine)
            {
                string dateFromString = GetLocalizedString("From") + " " + startOfPeriodString;
                printableBytes.AddRange(Printer.FormatLongString(dateFromString, leaveWhitespaceAtEnd: true));
                printableBytes.AddRange(Printer.LineFeed);
                string dateToString = GetLocalizedString("To") + " " + endOfPeriodString;
                printableBytes.AddRange(Printer.FormatLongString(dateToString, leaveWhitespaceAtEnd: true));
            }
            else
            {
                // The "FromToDate" resource is a format string that takes the start as {0} and the
                // end as {1}.
                string dateFromToString = string.Format(GetLocalizedString("FromToDate"), startOfPeriodString, endOfPeriodString);
                printableBytes.AddRange(Printer.FormatLongString(dateFromToString, leaveWhitespaceAtEnd: true));
            }

            // Bold is turned off after the final line feed, so the whole header prints bold.
            printableBytes.AddRange(Printer.LineFeed);
            printableBytes.AddRange(Printer.BoldOff);
            printableBytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
            printableBytes.AddRange(Printer.LineFeed);

            return printableBytes;
        }

        /// <summary>
        /// Column header: the payment method sits left, the second label ends at
        /// endPositionOfSecondColumn, and the total label ends at the row edge.
        /// </summary>
        private IEnumerable<byte> GetPaymentMethodsHeader()
        {
            List<byte> printableBytes = new List<byte>();
            string columnPaymentMethod = GetLocalizedString("PaymentMethod");
            string columnForeignCurrencyAndTicket = GetLocalizedString("ForeignCurrencyAndTicket");
            string columnTotal = GetLocalizedString("Total");
            // With row 42, column end 28 and labels of 10, 8 and 5 chars, the padding is 28-10-8 =
            // 10 and 42-28-5 = 9 spaces. That makes 10+10+8+9+5 = 42 chars.
            printableBytes.AddRange(Printer.GetBytes($"{columnPaymentMethod}" +
                $"{Printer.BlankSpace(this.endPositionOfSecondColumn - columnPaymentMethod.Length - columnForeignCurrencyAndTicket.Length, ' ')}" +
                $"{columnForeignCurrencyAndTicket}" +
                $"{Printer.BlankSpace(Printer.NumberOfCharsPrintedOnRow - this.endPositionOfSecondColumn - columnTotal.Length, ' ')}" +
                $"{columnTotal}"));
            printableBytes.AddRange(Printer.LineFeed);
            printableBytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
            printableBytes.AddRange(Printer.LineFeed);
            return printableBytes;
        }

        /// <summary>
        /// For each payment method, prints the name, an optional unit count ending at the middle
        /// column, and the amount ending at the row edge. A separator and a bold total follow, and
        /// a double line closes the block.
        /// </summary>
        private IEnumerable<byte> GetPaymentMethods(SalesByPaymentMethodsPartialReport partialReport)
        {
            List<byte> printableBytes = new List<byte>();
            int currentlyPrintedCharsNumber;
            foreach (SaleByPaymentMethod saleByPaymentMethod in partialReport.SalesByPaymentMethods)
            {
                // With no unit count, the middle column is skipped and the amount is placed
                // straight after the name.
                string resultCurrencyOrQuantityText = saleByPaymentMethod.NumberOfUnits == null ? string.Empty : FormatAsNumber(saleByPaymentMethod.NumberOfUnits.Value);
                string resultText = FormatAsNumber(saleByPaymentMethod.Amount);
                printableBytes.AddRange(Printer.FormatLongString(saleByPaymentMethod.PaymentMethodName, leaveWhitespaceAtEnd: false));
                // The remainder gives the chars on the name's last printed line. With width 42, a
                // 50-char name gives 8. An exact multiple gives 0, which is treated as a full row
                // of 42.
                currentlyPrintedCharsNumber = saleByPaymentMethod.PaymentMethodName.Length % Printer.NumberOfCharsPrintedOnRow;
                if (currentlyPrintedCharsNumber == 0)
                {
                    currentlyPrintedCharsNumber = Printer.NumberOfCharsPrintedOnRow;
                }

                if (!string.IsNullOrEmpty(resultCurrencyOrQuantityText))
                {
                    // The count is placed in the space left up to the middle column, and the
                    // position then jumps to that column's end.
                    printableBytes.AddRange(Printer.PlaceNextString(resultCurrencyOrQuantityText, this.endPositionOfSecondColumn - currentlyPrintedCharsNumber, this.endPositionOfSecondColumn, 1, true));
                    currentlyPrintedCharsNumber = this.endPositionOfSecondColumn;
                }
                // The amount fills the space left up to the row end, so it ends at the right edge.
                printableBytes.AddRange(Printer.PlaceNextString(resultText, Printer.NumberOfCharsPrintedOnRow - currentlyPrintedCharsNumber, Printer.NumberOfCharsPrintedOnRow, 1, true));
                printableBytes.AddRange(Printer.LineFeed);
            }

            // The separator under the rows is printed only when there is at least one row.
            if (partialReport.SalesByPaymentMethods.Any())
            {
                printableBytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
                printableBytes.AddRange(Printer.LineFeed);
            }

            string totalText = partialReport.TotalSumLabel;
            string resultTotalText = FormatAsNumber(partialReport.TotalSum);
            printableBytes.AddRange(Printer.BoldOn);
            // The same last-line calculation as for the names, applied to the total label.
            currentlyPrintedCharsNumber = totalText.Length % Printer.NumberOfCharsPrintedOnRow;
            if (currentlyPrintedCharsNumber == 0)
            {   
                currentlyPrintedCharsNumber = Printer.NumberOfCharsPrintedOnRow;
            }
            printableBytes.AddRange(Printer.FormatLongString(totalText, false));
            printableBytes.AddRange(Printer.PlaceNextString(resultTotalText, Printer.NumberOfCharsPrintedOnRow - currentlyPrintedCharsNumber, Printer.NumberOfCharsPrintedOnRow, 1, true));
            printableBytes.AddRange(Printer.BoldOff);
            printableBytes.AddRange(Printer.LineFeed);
            // A double line closes each period block.
            printableBytes.AddRange(Printer.GetBytes(Printer.PrintDoubleLine()));
            printableBytes.AddRange(Printer.LineFeed);
            return printableBytes;
        }

        /// <summary>
        /// The whole-period block is printed only when the report has one, using the whole-period
        /// title.
        /// </summary>
        private IEnumerable<byte> GetWholePeriod(SalesReportBase salesReport)
        {
            List<byte> printableBytes = new List<byte>();
            if (salesReport.WholePeriodReport != null)
            {
                printableBytes.AddRange(this.GetPeriodHeader(salesReport.WholePeriodReport.StartOfPartialPeriod, salesReport.WholePeriodReport.EndOfPartialPeriod, true, salesReport));
                printableBytes.AddRange(this.GetPaymentMethodsHeader());
                printableBytes.AddRange(this.GetPaymentMethods(salesReport.WholePeriodReport));
            }
            return printableBytes;
        }

        /// <summary>
        /// Prints two groups of lines: bases per VAT name, then VAT amounts per VAT name, with a
        /// blank line between them. It is skipped when PrintableVats is null, and an empty non-null
        /// list makes Max throw InvalidOperationException.
        /// </summary>
        private IEnumerable<byte> GetVatReport(SalesReportBase salesReport){
            List<byte> printableBytes = new List<byte>();
            if (salesReport.PrintableVats != null)
            {
                printableBytes.AddRange(Printer.FormatLongString(GetLocalizedString("VatRecap"), true));
                printableBytes.AddRange(Printer.LineFeed);
                string vatReportColumn1Name = GetLocalizedString("Base");
                // The longest VAT name sets the padding, so all VAT names end at the same column.
                int maxVatNameLength = salesReport.PrintableVats.Max(i => i.VatName.Length);

                foreach (PrintableVat item in salesReport.PrintableVats)
                {
                    string amountWithoutVatString = FormatAsNumber(item.AmountWithoutVat);
                    // With a longest name of 6 and a name of 4, the padding is 1+6-4 = 3 spaces,
                    // so every name ends at label length + 7.
                    int blankBetween = (1 + maxVatNameLength) - item.VatName.Length;
                    printableBytes.AddRange(Printer.GetBytes(vatReportColumn1Name + Printer.BlankSpace(blankBetween, ' ') + item.VatName));
                    // The length of the printed text, used to place the amount in the space left
                    // up to the row end.
                    int currentlyPrintedCharsNumber = vatReportColumn1Name.Length + blankBetween + item.VatName.Length;
                    printableBytes.AddRange(Printer.PlaceNextString(amountWithoutVatString, Printer.NumberOfCharsPrintedOnRow - currentlyPrintedCharsNumber, Printer.NumberOfCharsPrintedOnRow, 1, true));
                    printableBytes.AddRange(Printer.LineFeed);
                }

                printableBytes.AddRange(Printer.LineFeed);

                // The VAT label gets three trailing spaces; the rows below then reuse the same
                // padding rule.
                vatReportColumn1Name = GetLocalizedString("Vat") + Printer.BlankSpace(3, ' ');

                foreach (PrintableVat item in salesReport.PrintableVats)
                {
                    string vatString = FormatAsNumber(item.Vat);
                    int blankBetween = (1 + maxVatNameLength) - item.VatName.Length;
                    printableBytes.AddRange(Printer.GetBytes(vatReportColumn1Name + Printer.BlankSpace(blankBetween, ' ') + item.VatName));
                    int currentlyPrintedCharsNumber = vatReportColumn1Name.Length + blankBetween + item.VatName.Length;
                    printableBytes.AddRange(Printer.PlaceNextString(vatString, Printer.NumberOfCharsPrintedOnRow - currentlyPrintedCharsNumber, Printer.NumberOfCharsPrintedOnRow, 1, true));
                    printableBytes.AddRange(Printer.LineFeed);
                }

                // A separator closes the VAT recapitulation.
                printableBytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
                printableBytes.AddRange(Printer.LineFeed);
            }
            return printableBytes;
        }
    }
}
