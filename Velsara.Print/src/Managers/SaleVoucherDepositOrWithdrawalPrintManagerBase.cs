/*
 * Base layout for cash deposit and withdrawal printouts, built on the sale voucher print manager.
 * It blanks the tax date, issuer, item list, recapitulation and register sections by returning
 * empty byte sequences. In their place, the items section becomes a payment table, a bold total
 * line, the note and the expanded issuer block. Each payment is one table row, with an extra
 * exchange-rate row when the rate is not trivial. Subclasses supply only the document title.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;
using Velsara.Print.TextFormatting.Tables.DataModels;
using Velsara.Print.TextFormatting.Tables.Constants;
using Velsara.Print.Models.Interfaces;

namespace Velsara.Print.Managers
{
    /// <summary>
    /// The document type must be a PrintableSaleVoucher that also implements IPrintableSaleVoucher.
    /// </summary>
    public abstract class SaleVoucherDepositOrWithdrawalPrintManagerBase<TPrintableSaleVoucher> : SaleVoucherPrintManagerBase<TPrintableSaleVoucher> where TPrintableSaleVoucher : PrintableSaleVoucher, IPrintableSaleVoucher
    {
        protected SaleVoucherDepositOrWithdrawalPrintManagerBase(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override IEnumerable<byte> GetDateTaxData(TPrintableSaleVoucher document)
        {
            // Deposit and withdrawal documents print no tax date.
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetIssuedByUserData(TPrintableSaleVoucher document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Sections are appended in print order: payments, total, note, then the expanded issuer
        /// data.
        /// </summary>
        protected override IEnumerable<byte> GetItemsSection(TPrintableSaleVoucher document)
        {
            var printableByteGroup = new List<byte>();
            printableByteGroup.AddRange(this.GetPaymentMethodData(document));
            printableByteGroup.AddRange(this.GetTotalPriceData(document));
            printableByteGroup.AddRange(this.GetNoteData(document));
            printableByteGroup.AddRange(this.GetIssuedByUserExpandedData(document));
            return printableByteGroup;
        }

        protected override IEnumerable<byte> GetDocumentItemInfos(TPrintableSaleVoucher document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetTotalPriceData(TPrintableSaleVoucher document)
        {
            var printableByteGroup = new List<byte>();
            // The label comes from the fixed "TotalPriceInCzk" resource, and the amount is
            // formatted by FormatAsNumber.
            var totalPriceData = this.GetLineWithLeftAndRightText(GetLocalizedString("TotalPriceInCzk"), FormatAsNumber(document.TotalPrice), withSpaceBetween: true);
            // Bold is switched on and off around this single line only.
            printableByteGroup.AddRange(Printer.BoldOn);
            printableByteGroup.AddRange(totalPriceData.GetData());
            printableByteGroup.AddRange(Printer.BoldOff);
            printableByteGroup.AddRange(Printer.LineFeed);
            // A separator line closes the total block.
            printableByteGroup.AddRange(this.PrintLineAndLineFeed());
            return printableByteGroup;
        }

        protected override IEnumerable<byte> GetRecapitulationData(TPrintableSaleVoucher document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetCashierSignatureData()
        {
            var printableByteGroup = new List<byte>();
            // The signature label is followed by four empty lines, which leave space to sign.
            printableByteGroup.AddRange((Printer.FormatLongString(GetLocalizedString("CashierSignature"), leaveWhitespaceAtEnd: false)));
            printableByteGroup.AddRange(this.GetEmptyLinesData(4));
            return printableByteGroup;
        }

        private IEnumerable<byte> GetPaymentMethodData(TPrintableSaleVoucher printableSaleVoucher)
        {
            // A rate of exactly 1 with no quantity counts as home currency and gets no
            // exchange-rate row.
            const int minimumExchangeRateNumber = 1;
            var printableByteGroup = new List<byte>();
            // With no payments at all, nothing is printed here, not even the header or the
            // separators.
            if (printableSaleVoucher.PaymentTypePrintInfos == null || printableSaleVoucher.PaymentTypePrintInfos.Count == 0)
            {
                return printableByteGroup;
            }

            // One generator, initialised for this printer, renders the header and every row, so
            // all rows share one column layout.
            var paymentMethodTable = DataGenerator.Initialize(Printer);
            // Header row with two columns: the payment title on the left and the accepted amount
            // on the right.
            var paymentMethodTableDataModel = PrintableTable.Create().WithFillAvailableWidth(true);
            paymentMethodTableDataModel.AddColumn(GetLocalizedString("PaymentTitle"), PrintableTableCellAlignmentEnum.Left);
            paymentMethodTableDataModel.AddColumn(GetLocalizedString("Accepted"), PrintableTableCellAlignmentEnum.Right);
            printableByteGroup.AddRange(paymentMethodTable.GeneratePrintData(paymentMethodTableDataModel).RawData);
            printableByteGroup.AddRange(this.PrintLineAndLineFeed());

            foreach(var paymentType in printableSaleVoucher.PaymentTypePrintInfos)
            {
                var paymentMethodTableDataRow = PrintableTable.Create().WithFillAvailableWidth(true);
                // Data rows turn header formatting off, so they print in plain style.
                paymentMethodTableDataRow.IsHeaderRowFormattingUsed = false;
                paymentMethodTableDataRow.AddColumn(GetPaymentMethodName(paymentType), PrintableTableCellAlignmentEnum.Left);
                // The format "0.00##" gives 2 to 4 decimals under the current culture. For
                // example, 12.5 prints as "12.50" and 1.23456 as "1.2346".
                paymentMethodTableDataRow.AddColumn(paymentType.ReceivedAmount.ToString("0.00##"), PrintableTableCellAlignmentEnum.Right);
                printableByteGroup.AddRange(paymentMethodTable.GeneratePrintData(paymentMethodTableDataRow).RawData);
                // The extra row is printed when a rate exists and is either not 1 or comes with a
                // quantity. Rate 25.3 with no quantity prints; rate 1 with no quantity is skipped;
                // rate 1 with quantity 100 prints.
                if (paymentType.ExchangeRate != null && (paymentType.ExchangeRate != minimumExchangeRateNumber || paymentType.ExchangeRateQuantity.HasValue))
                {
                    var paymentMethodTableDataRow2 = PrintableTable.Create().WithFillAvailableWidth(true);
                    paymentMethodTableDataRow2.IsHeaderRowFormattingUsed = false;
                    paymentMethodTableDataRow2.AddColumn(GetLocalizedString("ExchangeRateShortVersion"), PrintableTableCellAlignmentEnum.Left);
                    // The format "0.000##" gives 3 to 5 decimals, so 25.3 prints as "25.300".
                    paymentMethodTableDataRow2.AddColumn(paymentType.ExchangeRate.Value.ToString("0.000##"), PrintableTableCellAlignmentEnum.Left);
                    paymentMethodTableDataRow2.AddColumn(GetLocalizedString("ExchangeRateQuantityShortVersion"), PrintableTableCellAlignmentEnum.Left);
                    // A nullable without a value gives an empty string here, so a rate with no
                    // quantity leaves this cell blank.
                    paymentMethodTableDataRow2.AddColumn(paymentType.ExchangeRateQuantity.ToString(), PrintableTableCellAlignmentEnum.Right);
                    printableByteGroup.AddRange(paymentMethodTable.GeneratePrintData(paymentMethodTableDataRow2).RawData);

                }
            }

            // A closing separator is printed after the last payment row.
            printableByteGroup.AddRange(this.PrintLineAndLineFeed());

            return printableByteGroup;
        }

        protected override IEnumerable<byte> GetRegisterData(TPrintableSaleVoucher document)
        {
            // No register section is printed for these documents.
            return Enumerable.Empty<byte>();
        }

    }
}
