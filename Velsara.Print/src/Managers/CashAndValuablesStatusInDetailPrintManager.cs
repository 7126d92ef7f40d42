/*
 * Builds the detailed cash and valuables status report as printer bytes. GetPrintableData appends,
 * in a fixed order, the inherited status section, a bold two-column header, one block per payment
 * method, a signature footer and the inherited print-time footer. Each payment-method block shows
 * the method name, optional opening, deposit, withdrawal and closing rows chosen by visibility
 * flags, and an unconditional sales row. A bold subsection follows with the currency total, an
 * underscore field for the detected status and a Difference caption, and two separator lines close
 * the block. All amounts except sales are formatted here with ToCzString; sales arrive already
 * formatted as a string.
 */
using Velsara.Common.Models.Reports;
using Velsara.Print.DataTypes;
using Velsara.Print.Printers;
using System.Collections.Generic;
using System.Text;
using Velsara.Common.Extensions;

namespace Velsara.Print.Managers
{
    public class CashAndValuablesStatusInDetailPrintManager : CashAndValuablesStatusPrintManagerBase<CashAndValuablesStatusInDetailReportBase>
    {
        /// <summary>
        /// The order of these calls is the printed order; the header row comes before the
        /// payment-method blocks however many there are.
        /// </summary>
        public override IEnumerable<byte> GetPrintableData(CashAndValuablesStatusInDetailReportBase cashAndValuablesStatusInDetailReport)
        {
            List<byte> bytes = new List<byte>();

            bytes.AddRange(GetSectionCashAndValuablesStatus(cashAndValuablesStatusInDetailReport));

            // Help note: caption is generated also when Report contains only one row
            bytes.AddRange(GetHeaderRow(cashAndValuablesStatusInDetailReport));
            // +END of Caption

            // Content
            bytes.AddRange(GetSectionPaymentMethods(cashAndValuablesStatusInDetailReport));

            // Footer
            bytes.AddRange(GetFooterRows(cashAndValuablesStatusInDetailReport));

            bytes.AddRange(GetSectionPrintTimeAndCommonFooter(cashAndValuablesStatusInDetailReport));

            return bytes;
        }

        /// <summary>
        /// The header row is bold, and BoldOff is sent before the line feed and separator, so the
        /// separator prints in regular weight.
        /// </summary>
        private IEnumerable<byte> GetHeaderRow(CashAndValuablesStatusInDetailReportBase cashAndValuablesStatusInDetailReport)
        {
            List<byte> bytes = new List<byte>();

            bytes.AddRange(Printer.BoldOn);

            // Header
            string headerLeft = GetLocalizedString("PaymentTitle");
            string headerRight = GetLocalizedString("RecordedStatus");
            bytes.AddRange(GetRowWithTwoColumn(headerLeft, headerRight));
            bytes.AddRange(Printer.BoldOff);

            // "-----"
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
            bytes.AddRange(Printer.LineFeed);

            return bytes;
        }

        private IEnumerable<byte> GetSectionPaymentMethods(CashAndValuablesStatusInDetailReportBase cashAndValuablesStatusInDetailReport)
        {
            List<byte> bytes = new List<byte>();

            // Blocks follow the list order; an empty list prints none, while the header row is
            // still printed.
            foreach (CashAndValuablesStatusInDetailPrintData cashAndValuablesStatusInDetailPrintData in cashAndValuablesStatusInDetailReport.CashAndValuablesStatusInDetailPrintDataList)
            {
                bytes.AddRange(GetSectionPaymentMethod(cashAndValuablesStatusInDetailPrintData));
            }

            return bytes;
        }

        private IEnumerable<byte> GetSectionPaymentMethod(CashAndValuablesStatusInDetailPrintData cashAndValuablesStatusInDetailPrintData)
        {
            // Header
            List<byte> bytes = new List<byte>();

            // LF before Payment Method Name
            bytes.AddRange(Printer.BoldOn);
            // Bold is switched on before this line feed and off after the name, so only the
            // payment method name prints bold.
            bytes.AddRange(Printer.LineFeed);

            bytes.AddRange(Printer.GetBytes(cashAndValuablesStatusInDetailPrintData.PaymentMethodName));
            bytes.AddRange(Printer.BoldOff);

            // When its flag is set, the suffix follows the name on the same line after three
            // spaces, in regular weight.
            if (cashAndValuablesStatusInDetailPrintData.IsPaymentMethodNameSuffixVisible)
            {
                bytes.AddRange(Printer.GetBytes("   " + cashAndValuablesStatusInDetailPrintData.PaymentMethodNameSuffix.ToString()));
            }

            // LF before subheader
            bytes.AddRange(Printer.LineFeed);

            // The opening, deposit, withdrawal and closing rows each depend on their own flag; the
            // sales row below has no flag and always prints.
            if (cashAndValuablesStatusInDetailPrintData.IsOpeningTotalAmountVisible)
            {
                // Opening Total Amount in payment method
                string openingTotalAmountLeft = GetLocalizedString("OpeningCashRegisterStatus");
                string openingTotalAmountRight = cashAndValuablesStatusInDetailPrintData.OpeningTotalAmount.ToCzString();
                bytes.AddRange(GetRowWithTwoColumn(openingTotalAmountLeft, openingTotalAmountRight));
                bytes.AddRange(Printer.LineFeed);
            }

            // Total Amount in payment method
            string totalAmountLeft = GetLocalizedString("Sales");
            string totalAmountRight = cashAndValuablesStatusInDetailPrintData.TotalSalesIncludingReturnedAmountInString;
            bytes.AddRange(GetRowWithTwoColumn(totalAmountLeft, totalAmountRight));
            bytes.AddRange(Printer.LineFeed);

            if (cashAndValuablesStatusInDetailPrintData.IsDepositTotalAmountVisible)
            {
                // Deposit Total Amount in Payment method
                string depositLeft = GetLocalizedString("Deposit");
                string depositRight = cashAndValuablesStatusInDetailPrintData.DepositTotalAmount.ToCzString();
                bytes.AddRange(GetRowWithTwoColumn(depositLeft, depositRight));
                bytes.AddRange(Printer.LineFeed);
            }

            if (cashAndValuablesStatusInDetailPrintData.IsWithdrawalTotalAmountVisible)
            {
                // Withdrawal Total Amount in payment method
                string withdrawalLeft = GetLocalizedString("Withdrawal");
                string withdrawalRight = cashAndValuablesStatusInDetailPrintData.WithdrawalTotalAmount.ToCzString();
                bytes.AddRange(GetRowWithTwoColumn(withdrawalLeft, withdrawalRight));
                bytes.AddRange(Printer.LineFeed);
            }

            if (cashAndValuablesStatusInDetailPrintData.IsClosingTotalAmountVisible)
            {
                // Closing cash register status in payment method
                string closingStatusLeft = GetLocalizedString("ClosingCashRegisterStatus");
                string closingStatusRight = cashAndValuablesStatusInDetailPrintData.ClosingTotalAmount.ToCzString();
                bytes.AddRange(GetRowWithTwoColumn(closingStatusLeft, closingStatusRight));
                bytes.AddRange(Printer.LineFeed);
            }

            // Separator between the movement rows and the totals subsection.
            bytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
            bytes.AddRange(Printer.LineFeed);

            bytes.AddRange(GetSectionPaymentMethodDetectedStatus(cashAndValuablesStatusInDetailPrintData));

            return bytes;
        }

        private IEnumerable<byte> GetSectionPaymentMethodDetectedStatus(CashAndValuablesStatusInDetailPrintData cashAndValuablesStatusInDetailPrintData)
        {
            List<byte> bytes = new List<byte>();

            // Everything up to the Difference caption prints bold; BoldOff comes before the two
            // closing separator lines.
            bytes.AddRange(Printer.BoldOn);

            // Any {0} in the localized caption is replaced by the payment method's currency
            // symbol; the same is done for the detected-status caption below.
            string caption = string.Format(GetLocalizedString("TotalInCurrency"), cashAndValuablesStatusInDetailPrintData.PaymentMethodCurrencySymbol);
            string valuePaymentMethod = cashAndValuablesStatusInDetailPrintData.TotalAmount.ToCzString();
            bytes.AddRange(GetRowWithTwoColumn(caption, valuePaymentMethod));
            bytes.AddRange(Printer.LineFeed);

            // LF twice
            bytes.AddRange(Printer.LineFeed);

            string detectedStatusCaption = string.Format(GetLocalizedString("DetectedStatus"), cashAndValuablesStatusInDetailPrintData.PaymentMethodCurrencySymbol);
            // No counted value is printed; the row shows a fixed run of underscores in the value
            // column.
            string detectedStatusValue = "____________";
            bytes.AddRange(GetRowWithTwoColumn(detectedStatusCaption, detectedStatusValue));
            bytes.AddRange(Printer.LineFeed);

            // LF twice
            bytes.AddRange(Printer.LineFeed);

            string differenceLeft = GetLocalizedString("Difference");

            // The Difference caption is printed alone, with no value, and is followed by a blank
            // line.
            bytes.AddRange(Printer.GetBytes(differenceLeft));
            bytes.AddRange(Printer.LineFeed);

            // LF twice
            bytes.AddRange(Printer.LineFeed);

            bytes.AddRange(Printer.BoldOff);

            // Two separator lines, each followed by a line feed, close the payment method block.
            bytes.AddRange(Printer.GetBytes(Printer.PrintLine()));
            bytes.AddRange(Printer.LineFeed);

            // "-----"

            bytes.AddRange(Printer.GetBytes(Printer.PrintLine()));

            bytes.AddRange(Printer.LineFeed);

            return bytes;
        }

        /// <summary>
        /// Footer with two labelled areas, responsible person and took-over, each ending in a
        /// separator line and a line feed.
        /// </summary>
        private IEnumerable<byte> GetFooterRows(CashAndValuablesStatusInDetailReportBase cashAndValuablesStatusInDetailReport)
        {
            List<byte> bytes = new List<byte>();

            // Responsible Person
            string responsiblePersonName = GetLocalizedString("ResponsiblePerson") + ":";

            bytes.AddRange(Printer.GetBytes(responsiblePersonName));

            // A non-blank name prints after a blank line via GetMultilineText; a null or
            // whitespace name instead leaves four line feeds of empty space under the label.
            if (cashAndValuablesStatusInDetailReport.ResponsiblePerson.IsNullOrWhiteSpace() == false)
            {
                // LF twice + name + LF once
                bytes.AddRange(Printer.LineFeed);
                bytes.AddRange(Printer.LineFeed);
                bytes.AddRange(GetMultilineText(cashAndValuablesStatusInDetailReport.ResponsiblePerson));
                bytes.AddRange(Printer.LineFeed);
            }
            else
            {
                bytes.AddRange(GetEmptyLinesData(4));
            }

            bytes.AddRange(Printer.GetBytes(Printer.PrintLine()));

            bytes.AddRange(Printer.LineFeed);

            // Hand over
            string handedOverName = GetLocalizedString("TookOver") + ":";

            // The took-over label always gets four line feeds below it before its separator, as no
            // name is taken from the report.
            bytes.AddRange(Printer.GetBytes(handedOverName));

            // 4x LF
            bytes.AddRange(GetEmptyLinesData(4));

            bytes.AddRange(Printer.GetBytes(Printer.PrintLine()));          // "-----"
            bytes.AddRange(Printer.LineFeed);                               // LF once


            return bytes;
        }
    }
}
