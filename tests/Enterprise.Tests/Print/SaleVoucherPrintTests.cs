/*
 * Prints sale voucher receipts on a 32-character printer and checks the rows as text. Print sets
 * up the manager the way the receipt service does and strips the bold escape sequences. Rows
 * decodes code page 852 and splits the text on line feeds. Voucher builds a two-item receipt with
 * fixed prices and VAT per rate, and each test supplies its own payments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Velsara.Common.Constants.Enums;
using Velsara.Print.DataTypes;
using Velsara.Print.Managers;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;
using Velsara.Print.Utils;
using Xunit;

namespace Enterprise.Tests.Print
{
    public class SaleVoucherPrintTests
    {
        /// <summary>
        /// This is the number of characters per printed row; the row checks compare full row
        /// lengths against it.
        /// </summary>
        private const int Width = 32;

        // Prints as the sale voucher receipt service does: manager, Init, printer from the settings.
        private static byte[] Print(PrintableSaleVoucher voucher, bool withoutDiacritics = false)
        {
            var manager = new SaleVoucherSaleVoucherPrintManager<PrintableSaleVoucher>(new PrintableTablePrintDataGenerator());
            manager.Init(CultureInfo.CurrentCulture, StwApplicationLocaleEnum.Czech);
            PrintHelper.InitializePrintManager(manager, new PrinterSettings { NumberOfCharsPrintedOnRow = Width, IsPrintedWithoutDiacritic = withoutDiacritics }, new StringEncoder());
            var bytes = manager.GetPrintableData(voucher).ToList();
            // Drops the bold on/off commands (ESC E n) so that the rows read as printed text.
            for (var i = bytes.IndexOf(27); i >= 0; i = bytes.IndexOf(27))
            {
                bytes.RemoveRange(i, Math.Min(3, bytes.Count - i));
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// Every row is kept, including the one after the final line feed, which may be empty.
        /// </summary>
        private static string[] Rows(byte[] bytes) => Encoding.GetEncoding("ibm852").GetString(bytes).Split('\n');

        private static PrintableSaleVoucher Voucher(params PaymentTypePrintInfo[] payments)
        {
            // At the high rate, 82.64 + 17.36 = 100.00, and at the low rate, 44.25 + 6.75 = 51.00.
            // The bases add up to Price 126.89 and the totals to 151.
            var voucher = new PrintableSaleVoucher
            {
                DocumentNumber = "PR0001",
                Date = new DateTimeOffset(2024, 3, 5, 14, 7, 0, TimeSpan.Zero),
                DateTax = new DateTime(2024, 3, 5),
                Company = new PrintableCompany { Name = "Kavárna", IsVatPayer = true },
                PriceHigh = 82.64m, PriceHighVat = 17.36m, PriceLow = 44.25m, PriceLowVat = 6.75m, Price = 126.89m, TotalPrice = 151m,
                IsReturnedAmountCalculatedFromTicketPaymentType = false,
                PaymentTypePrintInfos = payments.ToList()
            };
            // Two cups at 41.32 give 82.64 without VAT, which prints as 100.00 with VAT.
            voucher.Items.Add(new PrintableDocumentItem { Text = "Káva s mlékem", Quantity = 2, UnitPrice = 41.32m, Price = 82.64m, Vat = 17.36m, VatRate = VatRateTypeEnum.High, UnitOfMeasurement = "ks", ShowItem = true, ShowPriceAndVat = true });
            voucher.Items.Add(new PrintableDocumentItem { Text = "Čokoládový dort s višněmi a šlehačkou", Quantity = 1, UnitPrice = 44.25m, Price = 44.25m, Vat = 6.75m, VatRate = VatRateTypeEnum.Low, UnitOfMeasurement = "ks", ShowItem = true, ShowPriceAndVat = true });
            return voucher;
        }

        /// <summary>
        /// The received amount and the home-currency amount are set to the same value.
        /// </summary>
        private static PaymentTypePrintInfo Payment(string code, string name, decimal amount) =>
            new PaymentTypePrintInfo { Code = code, Name = name, ReceivedAmount = amount, ReceivedAmountInHomeCurrency = amount };

        [Fact]
        public void SaleVoucher_PrintsItemsPaymentAndVatRecapitulationInThePrinterWidth()
        {
            var bytes = Print(Voucher(Payment("cash", "Hotově", 200m)));
            var rows = Rows(bytes);

            // Item rows end with the price with VAT at the right edge; a long name wraps at the width.
            Assert.Contains(rows, r => r.Length == Width && r.StartsWith("Káva s mlékem ") && r.EndsWith(" 100.00"));
            // The long name breaks at exactly 32 characters, in the middle of a word, and the rest
            // starts the next row, which ends with the price 51.00.
            Assert.Contains("Čokoládový dort s višněmi a šleh", rows);
            Assert.Contains(rows, r => r.Length == Width && r.StartsWith("ačkou ") && r.EndsWith(" 51.00"));
            // Paid 200.00, change 49.00, the payment row with its amount at the right edge.
            Assert.Contains(rows, r => r.Trim() == "200.00");
            Assert.Contains(rows, r => r.Trim() == "49.00");
            Assert.Contains(rows, r => r.Length == Width && r.StartsWith("Hotově ") && r.EndsWith(" 200.00"));
            // VAT recapitulation: base, VAT and total per rate.
            Assert.Contains(rows, r => r.StartsWith("82.64 ") && r.Contains(" 17.36 ") && r.EndsWith(" 100.00"));
            Assert.Contains(rows, r => r.StartsWith("44.25 ") && r.Contains(" 6.75 ") && r.EndsWith(" 51.00"));
            // Text goes out in code page 852: "á" is byte 0xA0.
            Assert.Contains("4B-A0-76-61", BitConverter.ToString(bytes));
        }

        [Fact]
        public void MealTicketsOverThePrice_ReturnTheWholeNonTicketAmount()
        {
            // The receipt owes 151, paid with 160 in tickets and 20 in cash.
            var rows = Rows(Print(Voucher(Payment("ticket", "Stravenky", 160m), Payment("cash", "Hotově", 20m))));

            // Paid 180.00 for 151.00: not 29.00 back, but the 20.00 paid in cash.
            Assert.Contains(rows, r => r.Trim() == "180.00");
            Assert.Contains(rows, r => r.Trim() == "20.00");
            Assert.DoesNotContain(rows, r => r.Trim() == "29.00");
        }

        [Fact]
        public void WithoutDiacritics_CzechLettersPrintAsPlainAscii()
        {
            // This is the same voucher with IsPrintedWithoutDiacritic on; the long name still
            // wraps at 32 characters, now in plain letters.
            var rows = Rows(Print(Voucher(Payment("cash", "Hotově", 200m)), withoutDiacritics: true));

            Assert.Contains(rows, r => r.StartsWith("Kava s mlekem "));
            Assert.Contains("Cokoladovy dort s visnemi a sleh", rows);
        }
    }
}
