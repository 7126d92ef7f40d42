using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using EkasaUnit;
using Velsara.eKasa.DataModels;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.DataModels.Settings;
using Velsara.eKasa.Requests;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;
using Xunit;

namespace Enterprise.Tests.Ekasa
{
    public class EkasaPrintServiceTests : IDisposable
    {
        /// <summary>
        /// The culture in force before the test, put back in Dispose because the constructor
        /// changes CurrentCulture for the running thread.
        /// </summary>
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;
        private readonly FiscalProUnit unit = new FiscalProUnit();

        public EkasaPrintServiceTests()
        {
            // The unit's numbers are read in the Slovak culture the eKasa parts run in.
            CultureInfo.CurrentCulture = new CultureInfo("sk-SK");
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
            unit.Dispose();
        }

        private EkasaPrinterSettings Settings() => new EkasaPrinterSettings
        {
            PrinterIpAddress = unit.Address,
            PrinterPort = unit.Port,
            PrinterType = EkasaPrinterTypeEnum.FiscalProVx675
        };

        /// <summary>
        /// A card payment of 14.50 under the given transaction id; a retry passes the same id with
        /// isFirstAttempt false.
        /// </summary>
        private EkasaPrintCardPaymentRequest CardRequest(Guid transactionId, bool isFirstAttempt) => new EkasaPrintCardPaymentRequest
        {
            EkasaPrinterSettings = Settings(),
            EkasaDataSettings = new EkasaDataSettings { EkasaDataType = EkasaDataTypeEnum.SaleDocument },
            AmountToPayByCard = 14.50m,
            CardPaymentTransactionId = transactionId,
            IsFirstCardPaymentAttempt = isFirstAttempt
        };

        private EkasaPrintService Service()
        {
            // Initialized with the same printer type that Settings gives the requests.
            var service = new EkasaPrintService();
            service.Initialize(EkasaPrinterTypeEnum.FiscalProVx675);
            return service;
        }

        // A sale of two items paid in cash, built as the sale voucher print builds it.
        private EkasaPrintDocumentRequest SaleRequest() => new EkasaPrintDocumentRequest
        {
            EkasaPrinterSettings = Settings(),
            EkasaDataSettings = new EkasaDataSettings { EkasaDataType = EkasaDataTypeEnum.SaleDocument },
            EkasaDocument = new EkasaDocument
            {
                DocumentId = Guid.NewGuid(),
                DocumentNumber = "PV0001",
                TotalPriceWithVat = 14.50m,
                EkasaDocumentItems = new List<EkasaDocumentItem>
                {
                    Item("Coffee", 2, 3.00m, 6.00m),
                    Item("Cake", 1, 8.50m, 8.50m)
                },
                EkasaDocumentPayments = new List<EkasaDocumentPayment>
                {
                    new EkasaDocumentPayment { PaymentTypeNameForFiscalPrint = "cash", ReceivedAmountInHomeCurrency = 14.50m }
                }
            }
        };

        /// <summary>
        /// Every item is a positive sale line priced with VAT at the base rate of 23 %. The total
        /// is passed in rather than computed, so a test can make it disagree with the items.
        /// </summary>
        private static EkasaDocumentItem Item(string name, decimal quantity, decimal unitPrice, decimal total) => new EkasaDocumentItem
        {
            TaxRateType = EkasaTaxRateTypeEnum.BaseVatRate,
            TaxRateValue = 23m,
            Name = name,
            Unit = "ks",
            Quantity = quantity,
            UnitPrice = unitPrice,
            TotalPriceWithVat = total,
            IsPriceWithVat = true,
            EkasaDocumentItemType = EkasaDocumentItemTypeEnum.Positive
        };

        [Fact]
        public async Task PrintDocument_SaleWithTwoItems_ReturnsTheUnitsReceiptId()
        {
            var request = SaleRequest();

            var response = Assert.IsType<EkasaPrintDocumentResponse>(await Service().PrintDocument(request));

            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, response.PrintErrorType);
            var receipt = unit.Receipts[request.EkasaDocument.DocumentId];
            Assert.Equal(receipt.Uid, response.DocumentUid);
            Assert.Equal(receipt.Okp, response.DocumentOkp);
            Assert.Equal("STANDIN0001", response.DeviceSerialNumber);
            // One FITEMA command per item, and there are two items here.
            Assert.Equal(2, unit.Commands.Count(c => c.StartsWith("FITEMA")));
        }

        [Fact]
        public async Task PrintDocument_OnAPhoneSetToEnglish_ReadsTheUnitsVatRates()
        {
            // Overrides the Slovak culture set by the constructor; Dispose still restores the
            // original culture.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var request = SaleRequest();

            var response = await Service().PrintDocument(request);

            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, response.PrintErrorType);
            Assert.True(unit.Receipts.ContainsKey(request.EkasaDocument.DocumentId));
        }

        [Fact]
        public async Task PrintDocument_Again_ReturnsTheStoredReceiptWithoutFiscalizingTwice()
        {
            var request = SaleRequest();
            // Both prints use the same request, and so the same DocumentId, each through a new
            // service instance.
            var first = (EkasaPrintDocumentResponse)await Service().PrintDocument(request);

            var second = (EkasaPrintDocumentResponse)await Service().PrintDocument(request);

            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, second.PrintErrorType);
            Assert.Equal(first.DocumentUid, second.DocumentUid);
            // FTCLOSE is recorded once, so only the first print closed a fiscal receipt.
            Assert.Single(unit.Commands, c => c == "FTCLOSE");
        }

        [Fact]
        public async Task PrintDocument_UnitOutOfPaper_ReturnsThePaperOutError()
        {
            // The unit reports paper out and fiscalizes nothing.
            unit.IsPaperOut = true;
            var request = SaleRequest();

            var response = await Service().PrintDocument(request);

            Assert.Equal(EkasaPrintErrorTypeEnum.WarningPrinterPaperOut, response.PrintErrorType);
            Assert.Empty(unit.Receipts);
        }

        [Fact]
        public async Task PrintDocument_TotalNotMatchingItems_ReturnsTheUnitsError()
        {
            var request = SaleRequest();
            // Worked: the items sum to 2 × 3.00 + 8.50 = 14.50, so a total of 15 is off by 0.50
            // and the unit rejects the document.
            request.EkasaDocument.TotalPriceWithVat = 15m;

            var response = await Service().PrintDocument(request);

            Assert.Equal(EkasaPrintErrorTypeEnum.ErrorPrinterItemsTotalPriceNotEqualDocumentTotalPrice, response.PrintErrorType);
            Assert.Empty(unit.Receipts);
        }

        [Fact]
        public async Task PrintCashIn_FiscalizesTheMovementWithoutItems()
        {
            // Reuses a sale document's id, number, total and payment, then clears its items, so
            // the cash-in carries only the amount.
            var request = new EkasaPrintCashInRequest
            {
                EkasaPrinterSettings = Settings(),
                EkasaDataSettings = new EkasaDataSettings { EkasaDataType = EkasaDataTypeEnum.CashIn },
                EkasaDocument = SaleRequest().EkasaDocument
            };
            request.EkasaDocument.EkasaDocumentItems.Clear();

            var response = await Service().PrintCashIn(request);

            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, response.PrintErrorType);
            // The test expects the receipt to open with this command for a cash-in.
            Assert.Contains("FTOPEN20", unit.Commands);
            Assert.True(unit.Receipts.ContainsKey(request.EkasaDocument.DocumentId));
        }

        [Fact]
        public async Task PrintCardPayment_Accepted_ReturnsTheTerminalLinesAndARetryDoesNotChargeAgain()
        {
            // Using the same transaction id for both calls ties the retry to the first payment.
            var transactionId = Guid.NewGuid();

            var first = Assert.IsType<EkasaPrintCardPaymentResponse>(await Service().PrintCardPayment(CardRequest(transactionId, true)));
            var retry = Assert.IsType<EkasaPrintCardPaymentResponse>(await Service().PrintCardPayment(CardRequest(transactionId, false)));

            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, first.PrintErrorType);
            // The accepted payment returns the terminal's printed lines, and one of them starts
            // with VS:.
            Assert.Contains(first.CardPaymentResult.CardPaymentInfoPrintedLines.Values, line => line.StartsWith("VS:"));
            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, retry.PrintErrorType);
            // Only one FTCARDSTART is recorded, so the retry did not start the card terminal
            // again.
            Assert.Single(unit.Commands, c => c.StartsWith("FTCARDSTART"));
        }

        [Fact]
        public async Task PrintCardPayment_Declined_ReturnsTheTerminalsDenial()
        {
            // The unit's terminal declines the card, and its text Declined comes back as the
            // message for the user.
            unit.DeclinesCards = true;

            var response = await Service().PrintCardPayment(CardRequest(Guid.NewGuid(), true));

            Assert.Equal(EkasaPrintErrorTypeEnum.ErrorSeparateCardPaymentDenied, response.PrintErrorType);
            Assert.Equal("Declined", response.ErrorMessageForUser);
        }

        [Fact]
        public async Task BlockedModule_RefusesReportsUntilUnblockedWithAZeroDocument()
        {
            // The unit starts with its module blocked by a bad document, and all three calls below
            // use the same service.
            unit.IsBlockedByDocument = true;
            var service = Service();

            var refused = await service.PrintZreport(new EkasaPrintZreportRequest { EkasaPrinterSettings = Settings() });
            // A zero document clears the block, after which the same Z report request succeeds.
            var unblocked = await service.PrintUnblockingEkasaWithZeroDocument(new EkasaPrintUnblockingEkasaWithZeroDocumentRequest { EkasaPrinterSettings = Settings() });
            var report = await service.PrintZreport(new EkasaPrintZreportRequest { EkasaPrinterSettings = Settings() });

            Assert.Equal(EkasaPrintErrorTypeEnum.ErrorEkasaModuleBlockedDueToBadDocument, refused.PrintErrorType);
            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, unblocked.PrintErrorType);
            Assert.Equal(EkasaPrintErrorTypeEnum.Ok, report.PrintErrorType);
        }
    }
}
