/*
 * Runs the document services of the started program end to end: VAT and rounding calculation,
 * advance deductions, storage by synchronization, saving with a backup, PDF and ISDOC sharing,
 * exchange rates and receipt printing. Most tests build an issued invoice through
 * NewIssuedInvoice, which fills in a fixed customer and runs the same factory and recalculation
 * steps as the screen, and then pass it to services resolved from the MvvmCross container. The
 * printing tests first point the device settings at a loopback listener from SelectNetworkPrinter
 * and then check the text it received. Several tests that store documents remove them in finally
 * blocks, because every test in the collection shares one company database.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Print;
using Pohoda.Core.Print.Pdf.GeneratorServices;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.DocumentExchangeRateServices;
using Pohoda.Core.Services.Isdoc;
using Pohoda.Core.Services.Isdoc.Generators;
using Velsara.Common.Constants.Enums;
using Xunit;

namespace Enterprise.Tests.Core.Services
{
    [Collection(StartedProgramCollection.Name)]
    public class DocumentServicesTests
    {
        /// <summary>
        /// Every ISDOC element below is looked up in this namespace; a bare local name would find
        /// nothing.
        /// </summary>
        private static readonly XNamespace Isdoc = "http://isdoc.cz/namespace/2013";
        /// <summary>An issued invoice as its screen builds it: from the factory, with items priced without VAT, recalculated.</summary>
        private static async Task<IssuedInvoice> NewIssuedInvoice(Guid paymentType, params (string text, decimal quantity, decimal unitPrice, VatRateTypeEnum rate)[] lines)
        {
            // One factory creates both the header and its items, so each item is made for this
            // invoice's Guid.
            var factory = new IssuedInvoiceFactory();
            IssuedInvoice invoice = await factory.Instantiate();
            // The number and the customer data are fixed, because the sharing and printing tests
            // search their output for exactly these strings.
            invoice.DocumentNumber = "FV2024001";
            invoice.CompanyName = "Odběratel a.s.";
            invoice.IC = "25596641";
            invoice.DIC = "CZ25596641";
            invoice.Street = "Hlavní 12";
            invoice.City = "Praha";
            invoice.ZIP = "11000";
            invoice.PaymentTypeGuid = paymentType;
            invoice.CurrencyGuid = App.Session.HomeCurrency.Guid; // the header screen's currency for a new document
            foreach (var (text, quantity, unitPrice, rate) in lines)
            {
                var item = factory.GetItemFactory().Instantiate(invoice.Guid);
                item.Text = text;
                item.Unit = "ks";
                item.Quantity = quantity;
                item.UnitPriceInForeignCurrency = unitPrice; // what the item screen sets on items of a currency document
                // With PayVAT false the unit price excludes VAT and the calculation adds the VAT
                // on top, e.g. 2 × 1500 at 21 % gives 3000 + 630 = 3630.
                item.PayVAT = false;
                item.RateVAT = (int)rate;
                invoice.Items.Add(item);
            }

            var calculation = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<IssuedInvoice, IssuedInvoiceItem>(invoice);
            // Rounding info is set before recalculating, so that the totals of an invoice paid in
            // cash round to whole crowns.
            calculation.SetRoundingInfo(invoice);
            // Recalculates each item first and then the per-rate recapitulation and the totals
            // built from the items.
            calculation.RecalculateDocumentItemsAndRecapitulation(invoice);
            return invoice;
        }

        [Fact]
        public async Task IssuedInvoiceTotals_ArePerVatRate_AndRoundToWholeCrownsOnlyWhenPaidInCash()
        {
            // Worked example: 3 × 33.33 = 99.99 at the high rate, with VAT 99.99 × 0.21 = 20.9979,
            // which rounds to 21.00; 10.10 at the low rate, with VAT 10.10 × 0.12 = 1.212, which
            // rounds to 1.21.
            var lines = new[] { ("Zboží", 3m, 33.33m, VatRateTypeEnum.High), ("Kniha", 1m, 10.10m, VatRateTypeEnum.Low) };
            IssuedInvoice byTransfer = await NewIssuedInvoice(StartedProgram.DraftGuid, lines);
            IssuedInvoice inCash = await NewIssuedInvoice(StartedProgram.CashGuid, lines);

            foreach (var invoice in new[] { byTransfer, inCash })
            {
                Assert.Equal(99.99m, invoice.PriceHigh);
                Assert.Equal(21.00m, invoice.PriceHighVAT);
                Assert.Equal(10.10m, invoice.PriceLow);
                Assert.Equal(1.21m, invoice.PriceLowVAT);
            }

            // 99.99 + 21.00 + 10.10 + 1.21 = 132.30. By transfer nothing is rounded; in cash the
            // total becomes 132, with a rounding amount of −0.30.
            Assert.Equal(132.30m, byTransfer.TotalPriceWithVAT);
            Assert.Equal(0m, byTransfer.RoundingAmount);
            Assert.Equal(132m, inCash.TotalPriceWithVAT);
            Assert.Equal(-0.30m, inCash.RoundingAmount);
        }

        [Fact]
        public async Task RecalculatingAnIssuedInvoiceWithAnAdvanceDeduction_CountsTheDeductionOnce()
        {
            IssuedInvoice invoice = await NewIssuedInvoice(StartedProgram.DraftGuid, ("Zboží", 1m, 5000m, VatRateTypeEnum.High));
            var deduction = new IssuedInvoiceFactory().GetItemFactory().Instantiate(invoice.Guid);
            deduction.Text = "Odpočet zálohy";
            // The transfer type marks the item as a liquidated advance, so its −1000 and −210 are
            // expected in TaxAdvanceInvoiceDeductionPrice rather than among the sold goods.
            deduction.Transferred = Pohoda.Core.DataModels.Enums.TransferTypeEnum.LiquidationFromAdvanceInvoice;
            deduction.RateVAT = (int)VatRateTypeEnum.High;
            deduction.Price = -1000m;
            deduction.PriceVAT = -210m;
            invoice.Items.Add(deduction);
            var calculation = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<IssuedInvoice, IssuedInvoiceItem>(invoice);

            calculation.RecalculateDocumentRecapitulationWithAdditionalData(invoice);
            decimal total = invoice.TotalPriceWithVAT;
            // The second recalculation has to leave the total unchanged; a pass that added the
            // deduction again would lower it by another 1210.
            calculation.RecalculateDocumentRecapitulationWithAdditionalData(invoice);

            // The deduction is carried with its VAT: −1000 + −210 = −1210.
            Assert.Equal(-1210m, invoice.TaxAdvanceInvoiceDeductionPrice);
            Assert.Equal(total, invoice.TotalPriceWithVAT);
        }

        [Fact]
        public async Task DeletingOneOfTwoInvoicesThatDeductAnAdvance_TakesOffOnlyItsShareOfTheDeductedAmount()
        {
            var advances = Mvx.IoCProvider.Resolve<AdvanceInvoiceService>();
            var invoices = Mvx.IoCProvider.Resolve<IssuedInvoiceService>();
            AdvanceInvoice advance = await new AdvanceInvoiceFactory().Instantiate();
            advance.DocumentNumber = "ZF2024001";
            advance.TotalPriceWithVAT = 5000m;
            advance.DeductedAmount = 5000m; // as the server sends it: 3000 deducted by one invoice, 2000 by the other
            // The advance is stored the way a download from the API stores it, with DeductedAmount
            // kept as sent.
            await advances.InsertOrUpdateEntitiesDownloadedFromApiAsync(new[] { advance });
            IssuedInvoice invoice = await NewIssuedInvoice(StartedProgram.DraftGuid, ("Zboží", 1m, 5000m, VatRateTypeEnum.High));
            var deduction = new IssuedInvoiceFactory().GetItemFactory().Instantiate(invoice.Guid);
            deduction.Text = "Odpočet zálohy";
            // The deduction item is tied to the advance only through AdvanceInvoiceGuid, and that
            // link is what the delete follows.
            deduction.AdvanceInvoiceGuid = advance.Guid;
            deduction.Price = -2000m;
            invoice.Items.Add(deduction);
            await invoices.InsertOrUpdateEntitiesDownloadedFromApiAsync(new[] { invoice });
            try
            {
                // Deleting this invoice has to take back only its own 2000: 5000 − 2000 = 3000
                // stays deducted, for the other invoice.
                await invoices.DeleteEntityAfterSynchronizationToApiAsync(invoice);

                Assert.Equal(3000m, (await advances.GetEntityAsync(advance.Guid)).DeductedAmount);
            }
            finally
            {
                // Only the advance needs removing here, because the invoice was deleted by the
                // test itself.
                await advances.DeleteEntityBySynchronizationFromApiAsync(advance.Guid);
            }
        }

        [Fact]
        public async Task AnAdvanceInvoiceInsertedBySynchronization_IsStoredWithItsItems()
        {
            var advances = Mvx.IoCProvider.Resolve<AdvanceInvoiceService>();
            var factory = new AdvanceInvoiceFactory();
            AdvanceInvoice advance = await factory.Instantiate();
            // The Guid is set before the item is created, so the item's parent Guid matches the
            // Guid under which the advance is stored.
            advance.Guid = Guid.NewGuid();
            advance.DocumentNumber = "ZF2024002";
            var item = factory.GetItemFactory().Instantiate(advance.Guid);
            item.Text = "Záloha na montáž";
            advance.Items.Add(item);
            try
            {
                await advances.InsertOrUpdateBySynchronizationAsync(new System.Collections.Generic.List<AdvanceInvoice> { advance });

                // Reading the advance back with its items, Single also checks that exactly one
                // item was stored.
                Assert.Equal("Záloha na montáž", (await advances.GetDocumentWithItemsAsync(advance.Guid)).Items.Single().Text);
            }
            finally
            {
                await advances.DeleteEntityBySynchronizationFromApiAsync(advance.Guid);
            }
        }

        [Fact]
        public async Task SavingAnIssuedInvoiceWithAWrongTotal_StoresTheTotalOfItsItems_AndKeepsABackupSayingSo()
        {
            IssuedInvoice invoice = await NewIssuedInvoice(StartedProgram.DraftGuid, ("Dubový stůl", 2m, 1500m, VatRateTypeEnum.High));
            invoice.DocumentNumber = "FV2024002";
            // A total of 1000 contradicts the items (2 × 1500 + 21 % = 3630), and that mismatch is
            // what the save must notice.
            invoice.TotalPriceWithVAT = 1000m;
            var invoices = Mvx.IoCProvider.Resolve<IDocumentService<IssuedInvoice>>();

            await invoices.InsertDocumentWithItemsAsync(invoice);

            // The stored total is the one recalculated from the items, not the 1000 that was set.
            Assert.Equal(3630m, (await invoices.GetDocumentWithItemsAsync(invoice.Guid)).TotalPriceWithVAT);
            var connection = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
            EntityBackup backup = null;
            // Polls up to 50 times at 100 ms each, about five seconds, before the assertion
            // reports that no backup appeared.
            for (int i = 0; i < 50 && backup == null; i++)
            {
                await Task.Delay(100); // the backup is written in the background
                backup = connection.Table<EntityBackup>().FirstOrDefault(b => b.EntityGuid == invoice.Guid);
            }

            Assert.NotNull(backup);
            Assert.Equal(SharedStrings.AmountDoesNotfitAndWillBeRecalculated, backup.Description);
        }

        /// <summary>
        /// XML numbers use '.' as the decimal separator, so they are parsed with the invariant
        /// culture instead of a culture that uses ','.
        /// </summary>
        private static decimal Amount(XElement element) => decimal.Parse(element.Value, CultureInfo.InvariantCulture);

        [Fact]
        public async Task SharingAnIssuedInvoice_ItsPdfAndIsdocHoldNumberPartnerItemsAndTotals()
        {
            IssuedInvoice invoice = await NewIssuedInvoice(StartedProgram.DraftGuid, ("Dubový stůl", 2m, 1500m, VatRateTypeEnum.High), ("Polštář", 4m, 250m, VatRateTypeEnum.Low));

            // What sharing an issued invoice generates, in its order (DocumentSharingServiceBase.ShareDefaultDocumentReport): the PDF, then the ISDOC.
            var report = new DefaultDocumentPdfReport<IssuedInvoice> { Data = invoice };
            // Generating the PDF fills report.Result, ReportTitle and GeneratedPdfPath, which the
            // assertions read.
            await Mvx.IoCProvider.Resolve<IPdfReportGeneratorService<DefaultDocumentPdfReport<IssuedInvoice>>>().GeneratePdfReport(report);
            var isdocFile = await Mvx.IoCProvider.Resolve<InvoiceIsdocGeneratorService>().SaveIsdocToFile(invoice);

            Assert.True(report.Result.IsOk);
            Assert.Contains("FV2024001", report.ReportTitle);
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(report.GeneratedPdfPath))
            {
                // Words are joined without spaces, so every expected text below is written without
                // them, e.g. "Odběratela.s.".
                string text = string.Concat(pdf.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
                Assert.Contains("FV2024001", text);
                Assert.Contains(App.Session.Company.CompanyName.Replace(" ", ""), text);
                Assert.Contains("Odběratela.s.", text);
                Assert.Contains("Dubovýstůl", text);
                Assert.Contains("Polštář", text);
                // 3 000 + 21 % and 1 000 + 12 %: 4 750 to pay.
                Assert.Matches(@"4\D?750[,.]00", text);
            }

            // The file name ends with the document number in lower case.
            Assert.EndsWith("_fv2024001.isdoc", isdocFile.FilePath);
            XElement root = XDocument.Load(isdocFile.FilePath).Root;
            Assert.Equal(Isdoc + "Invoice", root.Name);
            Assert.Equal("1", root.Element(Isdoc + "DocumentType").Value);
            Assert.Equal("FV2024001", root.Element(Isdoc + "ID").Value);
            var names = root.Elements().Select(e => e.Name.LocalName).ToList();
            // ISDOC fixes the order of the elements, so both the presence and the relative
            // position of these elements are checked.
            Assert.True(names.IndexOf("ID") < names.IndexOf("IssueDate"));
            Assert.True(names.IndexOf("AccountingSupplierParty") < names.IndexOf("AccountingCustomerParty"));

            XElement supplier = root.Element(Isdoc + "AccountingSupplierParty").Element(Isdoc + "Party");
            Assert.Equal(App.Session.Company.IC, supplier.Element(Isdoc + "PartyIdentification").Element(Isdoc + "ID").Value);
            XElement customer = root.Element(Isdoc + "AccountingCustomerParty").Element(Isdoc + "Party");
            Assert.Equal("25596641", customer.Element(Isdoc + "PartyIdentification").Element(Isdoc + "ID").Value);
            Assert.Equal("Odběratel a.s.", customer.Element(Isdoc + "PartyName").Element(Isdoc + "Name").Value);
            Assert.Equal("CZ25596641", customer.Element(Isdoc + "PartyTaxScheme").Element(Isdoc + "CompanyID").Value);
            XElement address = customer.Element(Isdoc + "PostalAddress");
            // "Hlavní 12" is split into the street name "Hlavní" and the building number "12".
            Assert.Equal("Hlavní", address.Element(Isdoc + "StreetName").Value);
            Assert.Equal("12", address.Element(Isdoc + "BuildingNumber").Value);

            var lines = root.Element(Isdoc + "InvoiceLines").Elements(Isdoc + "InvoiceLine").ToList();
            Assert.Equal(2, lines.Count);
            Assert.Equal("Dubový stůl", lines[0].Element(Isdoc + "Item").Element(Isdoc + "Description").Value);
            Assert.Equal(2m, Amount(lines[0].Element(Isdoc + "InvoicedQuantity")));
            Assert.Equal("ks", lines[0].Element(Isdoc + "InvoicedQuantity").Attribute("unitCode").Value);
            Assert.Equal(3000m, Amount(lines[0].Element(Isdoc + "LineExtensionAmount")));
            Assert.Equal(3630m, Amount(lines[0].Element(Isdoc + "LineExtensionAmountTaxInclusive")));
            Assert.Equal("0", lines[0].Element(Isdoc + "ClassifiedTaxCategory").Element(Isdoc + "VATCalculationMethod").Value);
            Assert.Equal(21m, Amount(lines[0].Element(Isdoc + "ClassifiedTaxCategory").Element(Isdoc + "Percent")));
            // Foreign-currency amounts stay out of a home-currency invoice.
            Assert.Null(lines[0].Element(Isdoc + "LineExtensionAmountCurr"));

            // One subtotal per rate in use, the reduced rate first.
            var subtotals = root.Element(Isdoc + "TaxTotal").Elements(Isdoc + "TaxSubTotal").ToList();
            // 1000 is the 12 % base and 3000 the 21 % base, listed in that order.
            Assert.Equal(new[] { 1000m, 3000m }, subtotals.Select(t => Amount(t.Element(Isdoc + "TaxableAmount"))));
            // 120 + 630 = 750 of VAT; the payable amount is 4000 + 750 = 4750.
            Assert.Equal(750m, Amount(root.Element(Isdoc + "TaxTotal").Element(Isdoc + "TaxAmount")));
            Assert.Equal(4750m, Amount(root.Element(Isdoc + "LegalMonetaryTotal").Element(Isdoc + "PayableAmount")));
        }

        [Fact]
        public async Task TheIsdocOfAnInvoiceToACustomerAbroad_GivesTheSupplierTheCompanysCountry()
        {
            IssuedInvoice invoice = await NewIssuedInvoice(StartedProgram.DraftGuid, ("Zboží", 1m, 100m, VatRateTypeEnum.High));
            invoice.Country = "SK";

            // The ISDOC document is only built in memory here; no file is written.
            XElement root = (await Mvx.IoCProvider.Resolve<IDocumentIsdocService<IssuedInvoice>>().CreateIsdocDocument(invoice)).Root;
            // A local helper reads one party's country code, so the supplier and the customer are
            // checked the same way.
            string Country(string party) => root.Element(Isdoc + party).Element(Isdoc + "Party").Element(Isdoc + "PostalAddress").Element(Isdoc + "Country").Element(Isdoc + "IdentificationCode").Value;
            Assert.Equal("CZ", Country("AccountingSupplierParty"));
            Assert.Equal("SK", Country("AccountingCustomerParty"));
        }

        [Fact]
        public async Task AnInvoiceInEurosDatedOnASunday_TakesTheRateListOfTheLastWorkingDayBefore()
        {
            // The server's rate list of Tuesday 1 December (EUR 25.00), synchronized; none later.
            var euro = App.Session.Currencies.Single(currency => currency.Code == "EUR");
            DateTime sunday = new DateTime(2026, 12, 6);

            IssuedInvoice invoice = await NewIssuedInvoice(StartedProgram.DraftGuid, ("Zboží", 1m, 100m, VatRateTypeEnum.High));
            invoice.Date = sunday;
            invoice.DateTax = sunday;
            invoice.CurrencyGuid = euro.Guid;
            // The rate is loaded from the synchronized rate lists according to the invoice's dates
            // and currency; the expected result is 25.00 for a quantity of 1 EUR.
            await Mvx.IoCProvider.Resolve<IDocumentExchangeRateService<IssuedInvoice>>().LoadDocumentExchangeRate(invoice);

            Assert.Equal(25.00m, invoice.ExchangeRate);
            Assert.Equal(1, invoice.ExchangeRateQuantity);
        }

        /// <summary>A network printer on this machine, chosen in the device settings as the printer setup saves it; gives what it receives.</summary>
        private static Task<string> SelectNetworkPrinter()
        {
            // Port 0 lets the system choose a free loopback port, which is read back below for the
            // settings.
            var printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            var settings = App.Session.DeviceSettings;
            settings.SelectedPrinterName = "LAN";
            settings.SelectedPrinterPort = 2;
            settings.SelectedPrinterIp = "127.0.0.1";
            settings.SelectedPrinterTcpPort = ((IPEndPoint)printer.LocalEndpoint).Port;
            // Printing without diacritics is why the tests expect "Kava", "Odberatel a.s." and
            // "Dubovy stul", and why ASCII decoding is enough.
            settings.IsPrintedWithoutDiacritics = true;
            // The listener accepts in the background, so the test can print meanwhile; CopyToAsync
            // reads until the printer connection closes, so the task completes with everything
            // that was sent.
            return Task.Run(async () =>
            {
                try
                {
                    using TcpClient client = await printer.AcceptTcpClientAsync();
                    using var bytes = new MemoryStream();
                    await client.GetStream().CopyToAsync(bytes);
                    return Encoding.ASCII.GetString(bytes.ToArray());
                }
                finally
                {
                    // Stopping in finally frees the port even when accepting or reading fails.
                    printer.Stop();
                }
            });
        }

        [Fact]
        public async Task SaleVoucherReceipt_GoesToTheNetworkPrinterWithItemsAndTotal()
        {
            // The listener is started before printing, so the connection has somewhere to go.
            Task<string> printed = SelectNetworkPrinter();
            var factory = new SaleVoucherFactory();
            SaleVoucher voucher = await factory.Instantiate();
            voucher.DocumentNumber = "PR0001";
            var item = factory.GetItemFactory().Instantiate(voucher.Guid);
            item.Text = "Káva";
            item.Quantity = 2;
            item.UnitPrice = 45.50m;
            // With PayVAT true the unit price already includes VAT, so 2 × 45.50 gives a total of
            // 91.
            item.PayVAT = true;
            item.RateVAT = (int)VatRateTypeEnum.Low;
            voucher.Items.Add(item);
            DocumentCalculationServiceProvider.Instance.CreateSaleVoucherCalculationService(voucher).RecalculateDocumentItemsAndRecapitulation(voucher);
            // The single payment receives the whole total, so the voucher is fully paid when it
            // prints.
            voucher.SaleVoucherPayments.Single().ReceivedAmount = voucher.TotalPriceWithVAT;

            var result = await MPohodaPrintHelper.PrintDocument(voucher);

            // The wait is capped at 20 seconds, so a printer that is never contacted fails the
            // test instead of hanging it.
            string text = await printed.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Same(voucher, result.Document);
            Assert.Contains("PR0001", text);
            Assert.Contains("Kava", text);
            Assert.Contains("91", text);
            Assert.Equal(91m, voucher.TotalPriceWithVAT);
        }

        [Fact]
        public async Task IssuedInvoiceReceipt_PrintsNumberPartnerItemsAndTotal()
        {
            Task<string> printed = SelectNetworkPrinter();
            IssuedInvoice invoice = await NewIssuedInvoice(StartedProgram.DraftGuid, ("Dubový stůl", 2m, 1500m, VatRateTypeEnum.High));

            var result = await MPohodaPrintHelper.PrintDocument(invoice);

            string text = await printed.WaitAsync(TimeSpan.FromSeconds(20));
            // On failure, the result's message becomes the assertion text.
            Assert.True(result.IsOk, result.Message);
            Assert.Contains("FV2024001", text);
            Assert.Contains("Odberatel a.s.", text);
            Assert.Contains("Dubovy stul", text);
            // 2 × 1500 + 21 % = 3630. The pattern allows a separator between the thousands and
            // either decimal mark.
            Assert.Matches(@"3\D?630[,.]00", text);
        }
    }
}
