/*
 * Builds invoices, a bill of delivery and a means-of-payment report from the test documents, saves
 * each to PDF and reads the text back with PdfPig. Page text is compared with all white space
 * removed, and expected strings are squeezed the same way, so layout spacing and line breaks
 * cannot affect a match. Amounts formatted with N appear as 4,000.00 because the invariant culture
 * is set before each test. Several tests add many rows to force page breaks. They then check that
 * each row appears on exactly one page, that column captions repeat and that totals follow the
 * last row.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UglyToad.PdfPig;
using Velsara.Common.Constants.Enums;
using Velsara.Pdf.PDF;
using Xunit;

namespace Enterprise.Tests.VelsaraPdf
{
    public class PdfDocumentTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the culture is set before every test body
        /// runs.
        /// </summary>
        public PdfDocumentTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        /// <summary>Text of each page with all white space removed.</summary>
        private static string[] PageTexts(PdfSet pdf)
        {
            // The PDF is written to memory, and the save must report success before its bytes are
            // opened again.
            using var stream = new MemoryStream();
            Assert.True(pdf.TrySaveAsFile(stream));
            using var document = PdfDocument.Open(stream.ToArray());
            // Words are joined with no separator and any white space left inside them is removed,
            // so "Oak table" reads as "Oaktable".
            return document.GetPages().Select(p => Regex.Replace(string.Join("", p.GetWords().Select(w => w.Text)), @"\s", "")).ToArray();
        }

        private static string Squeeze(string s) => Regex.Replace(s, @"\s", "");

        /// <summary>
        /// Two items at different rates. 2 × 1,500 at 21% gives 3,000 plus 630 VAT, and 4 × 250 at
        /// 12% gives 1,000 plus 120. Together that is 4,000 without VAT, 750 VAT and 4,750 in
        /// total.
        /// </summary>
        private static TestDocumentData InvoiceData()
        {
            var data = new TestDocumentData();
            data.Items.Add(TestDocumentData.Item("Oak table", 2, 1500m, 1, 21));
            data.Items.Add(TestDocumentData.Item("Chair cushion", 4, 250m, 2, 12));
            return data;
        }

        [Fact]
        public void InvoiceWithVat_HoldsNumberPartnerItemsRecapitulationAndTotals()
        {
            var invoice = new TestInvoice(InvoiceData());

            Assert.True(invoice.IsPrintSetInited);
            string text = string.Concat(PageTexts(invoice));
            Assert.Contains("FV2026-0042", text);
            Assert.Contains(Squeeze("Partner Trading"), text);
            Assert.Contains(Squeeze("Oak table"), text);
            Assert.Contains(Squeeze("Chair cushion"), text);
            // Sum of items: 4 000 without VAT, 750 VAT, 4 750 with it; the amount to pay.
            Assert.Contains("4,000.00750.004,750.00", text);
            // The label comes from the invoice's own localization, so the check holds for whatever
            // text the language gives.
            Assert.Contains(Squeeze(invoice.GetLocalizedString("TotalToPayUpperCase")), text);
            // Recapitulation row of the 21% rate: base, VAT, total.
            Assert.Contains("21%3,000.00630.003,630.00", text);
            // The 12% row: 1,000 base, 120 VAT, 1,120 total.
            Assert.Contains("12%1,000.00120.001,120.00", text);
        }

        [Fact]
        public void InvoiceWithoutVat_HoldsItemsAndTotalButNoRecapitulation()
        {
            var data = new TestDocumentData { Number = "FN2026-0007" };
            // Zero-rate items: 3 × 400 + 150.50 = 1,350.50, the total this invoice shows.
            data.Items.Add(TestDocumentData.Item("Garden work", 3, 400m, 0, 0));
            data.Items.Add(TestDocumentData.Item("Hedge trimming", 1, 150.5m, 0, 0));

            var invoice = new TestInvoiceNonPayer(data);

            string text = string.Concat(PageTexts(invoice));
            Assert.Contains("FN2026-0007", text);
            // The caption is a format string; after squeezing, its {0} placeholder is removed so
            // only its fixed words are looked for.
            Assert.Contains(Squeeze(invoice.GetLocalizedString("InvoiceNumberOf")).Replace("{0}", ""), text);
            Assert.Contains(Squeeze("Partner Trading"), text);
            Assert.Contains(Squeeze("Garden work"), text);
            Assert.Contains(Squeeze("Hedge trimming"), text);
            Assert.Contains("1,350.50", text);
            // The non-payer invoice must not print the without-VAT total label that belongs to the
            // VAT recapitulation.
            Assert.DoesNotContain(Squeeze(invoice.GetLocalizedString("TotalPriceWithoutVat")), text);
        }

        [Fact]
        public void BillOfDelivery_HoldsNumberPartnerAndEachItemWithQuantity()
        {
            var data = InvoiceData();
            // Quantities are followed directly by the unit, so 2 and pcs read as 2pcs once white
            // space is gone.
            data.DocumentType = DocumentTypeEnum.IssuedInvoice;
            data.Number = "DL2026-0003";

            var bill = new TestBillOfDelivery(data);

            string text = string.Concat(PageTexts(bill));
            Assert.Contains("DL2026-0003", text);
            Assert.Contains(Squeeze("Partner Trading"), text);
            Assert.Contains(Squeeze("Oak table") + "2pcs", text);
            Assert.Contains(Squeeze("Chair cushion") + "4pcs", text);
        }

        [Fact]
        public void ItemsThatOverflowAPage_ContinueOnTheNextPageUnderARepeatedHeader()
        {
            var data = new TestDocumentData();
            // Ninety rows of 10 each do not fit on one page, which forces the table onto a second
            // page.
            for (int i = 1; i <= 90; i++)
            {
                data.Items.Add(TestDocumentData.Item($"Article {i:000}", 1, 10m, 1, 21));
            }

            var invoice = new TestInvoice(data);

            string[] pages = PageTexts(invoice);
            Assert.True(pages.Length >= 2);
            string quantityCaption = Squeeze(invoice.GetLocalizedString("Quantity"));
            // The column captions must appear on both the first and the second page, as the table
            // header repeats.
            Assert.All(pages.Take(2), page => Assert.Contains(quantityCaption, page));
            for (int i = 1; i <= 90; i++)
            {
                // Each article appears on exactly one page: none lost and none printed twice at
                // the break.
                Assert.Equal(1, pages.Count(p => p.Contains($"Article{i:000}")));
            }
            Assert.Contains("Article001", pages[0]);
            Assert.DoesNotContain("Article090", pages[0]);
            // The heading of the second page names its page number and the document number.
            Assert.Contains("Strana2dokladuFV2026-0042", pages[1]);
            // The totals follow the last item.
            Assert.Contains("900.00189.001,089.00", pages.Last(p => p.Contains("Article090")) + pages.Last());
        }

        [Fact]
        public void ItemsWithDescriptions_ArePrintedOnceEachAcrossPages()
        {
            // With descriptions on, each row takes more height; every name and every note must
            // still appear exactly once over all pages.
            var data = new TestDocumentData { DescriptionsPrinted = true };
            for (int i = 1; i <= 60; i++)
            {
                var item = TestDocumentData.Item($"Article {i:000}", 1, 10m, 1, 21);
                item.BriefDescription = $"Note {i:000}";
                data.Items.Add(item);
            }

            string text = string.Concat(PageTexts(new TestInvoice(data)));
            for (int i = 1; i <= 60; i++)
            {
                Assert.Equal(1, Regex.Matches(text, $"Article{i:000}").Count);
                Assert.Equal(1, Regex.Matches(text, $"Note{i:000}").Count);
            }
        }

        [Fact]
        public void MeansOfPaymentRowsThatOverflowAPage_ContinueOnTheNextPage()
        {
            var report = new TestMeansOfPaymentReport();
            // Three methods of thirty rows each, with values 1001 to 1030, 2001 to 2030 and 3001
            // to 3030. The largest value, 3,030.00, belongs to the very last row.
            for (int method = 1; method <= 3; method++)
            {
                for (int i = 1; i <= 30; i++)
                {
                    report.MeanOfPaymentPrintDataList.Add(new Velsara.Common.Models.Reports.MeanOfPaymentPrintData { MeanOfPaymentName = $"Method {method}", CurrencyValue = method * 1000 + i, Quantity = 1 });
                }
            }

            var pdf = new PdfReportMeanOfPayment(report, TestDocumentData.Context(), "Created in test");

            string[] pages = PageTexts(pdf);
            Assert.True(pages.Length >= 2);
            // Method names are printed in upper case, as the expected "METHOD1" shows.
            Assert.Contains("METHOD1", pages[0]);
            Assert.DoesNotContain("3,030.00", pages[0]);
            Assert.Contains("3,030.00", pages.Last());
            // The responsible-person label closes the report and must be on its last page.
            Assert.Contains(Squeeze(pdf.GetLocalizedString("ResponsiblePerson")), pages.Last());
        }
    }
}
