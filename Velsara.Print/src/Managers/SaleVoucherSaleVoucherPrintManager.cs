/*
 * Prints an ordinary sale voucher. The title depends on whether the VAT-payer version applies, and
 * the expanded issuer block is dropped. The full payment section shows the total paid in home
 * currency, an optional change line, and one row per payment method. The change figure comes from
 * CalculateReturnedAmount, which handles ticket payments in a special way. The currency label
 * follows the application locale, and any locale other than Czech or English throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Print.Extensions;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Print.Models.Interfaces;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class SaleVoucherSaleVoucherPrintManager<TPrintableSaleVoucher>: SaleVoucherPrintManagerBase<TPrintableSaleVoucher> where TPrintableSaleVoucher : PrintableSaleVoucher, IPrintableSaleVoucher
    {
        public SaleVoucherSaleVoucherPrintManager(PrintableTablePrintDataGenerator dataGenerator) 
            : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(TPrintableSaleVoucher document)
        {
            // The VAT-payer version gets the tax document title; every other voucher gets the sale
            // voucher title.
            return IsVatPayerPrintVersion(document)
                    ? GetLocalizedString("PrintTaxDocumentNumber")
                    : GetLocalizedString("SaleVoucherNumber");
        }

        protected override IEnumerable<byte> GetIssuedByUserExpandedData(TPrintableSaleVoucher document)
        {
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetPaymentMethodsFullVersionData(TPrintableSaleVoucher printableSaleVoucher)
        {
            var printLabelInfoByteGroup = new List<byte>();
            // With no payments, the whole section is empty, including the separators.
            if (printableSaleVoucher.PaymentTypePrintInfos.IsNullOrEmpty())
            {
                return printLabelInfoByteGroup;
            }

            // The sum uses home-currency amounts, so foreign-currency payments count at their
            // converted value.
            var totalSum = printableSaleVoucher.PaymentTypePrintInfos.Sum(x => x.ReceivedAmountInHomeCurrency);

            // Both labels call the locale lookup, so an unsupported locale throws here before any
            // bytes are added.
            string paidText = GetLocalizedString("Paid") + " " + GetHomeCurrencyShortcutByAppLocaleAndPrinterLocale();
            string returnedText = GetLocalizedString("Returned") + " " + GetHomeCurrencyShortcutByAppLocaleAndPrinterLocale();

            var returnedAmount = CalculateReturnedAmount(printableSaleVoucher, totalSum);

            printLabelInfoByteGroup.AddRange(this.GetLineWithLeftAndRightText(paidText, FormatAsNumber(totalSum), withSpaceBetween: true).GetData());
            printLabelInfoByteGroup.AddRange(Printer.LineFeed);

            // The change line is printed for any non-zero result, so a negative difference is
            // printed as well.
            if (returnedAmount != 0)
            {
                printLabelInfoByteGroup.AddRange(this.GetLineWithLeftAndRightText(returnedText, FormatAsNumber(returnedAmount), withSpaceBetween: true).GetData());
                printLabelInfoByteGroup.AddRange(Printer.LineFeed);
            }

            printLabelInfoByteGroup.AddRange(this.PrintLineAndLineFeed());
            // Column header for the per-method rows that follow; amounts are in home currency.
            printLabelInfoByteGroup.AddRange(this.GetLineWithLeftAndRightText(GetLocalizedString("PaymentTitle"), GetLocalizedString("AcceptedAmountInCzk"), withSpaceBetween: true).GetData());
            printLabelInfoByteGroup.AddRange(Printer.LineFeed);

            foreach (var paymentTypePrintInfo in printableSaleVoucher.PaymentTypePrintInfos)
            {
                var paymentMethodName = this.GetPaymentMethodName(paymentTypePrintInfo);
                var acceptedAmount = this.FormatAsNumber(paymentTypePrintInfo.ReceivedAmountInHomeCurrency);
                printLabelInfoByteGroup.AddRange(this.GetLineWithLeftAndRightText(paymentMethodName, acceptedAmount, withSpaceBetween: true).GetData());
                printLabelInfoByteGroup.AddRange(Printer.LineFeed);
            }

            printLabelInfoByteGroup.AddRange(this.PrintLineAndLineFeed());
            return printLabelInfoByteGroup;
        }

        /// <summary>
        /// Starts from the received amount minus the total price. A flag, then the refund state,
        /// then the ticket rules can override it. Example with total 100: cash 150 gives 50;
        /// tickets only, worth 120, give 0; cash 50 plus tickets 120 gives 50, because the tickets
        /// alone exceed the total, so the non-ticket payments are returned in full.
        /// </summary>
        private static decimal CalculateReturnedAmount(TPrintableSaleVoucher printableSaleVoucher, decimal totalAmountReceived)
        {
            var result = totalAmountReceived - printableSaleVoucher.TotalPrice;
            // This flag wins over every rule below and returns the raw difference.
            if (printableSaleVoucher.IsReturnedAmountCalculatedFromTicketPaymentType)
            {
                return result;
            }

            // Refund vouchers show no change unless the flag above is set.
            if (printableSaleVoucher.IsRefundingSaleVoucher)
            {
                return decimal.Zero;
            }

            // Reached only with a non-empty list, because the caller returns early on empty input;
            // all-ticket payments give no change.
            if (printableSaleVoucher.PaymentTypePrintInfos.All(x => x.IsTicketPaymentType()))
            {
                result = 0;
            }
            else if (printableSaleVoucher.PaymentTypePrintInfos.Where(x => x.IsTicketPaymentType()).Sum(x => x.ReceivedAmountInHomeCurrency) > printableSaleVoucher.TotalPrice)
            {
                // The tickets alone already cover the price, so every non-ticket amount counts as
                // returned.
                result = printableSaleVoucher.PaymentTypePrintInfos.Where(x => !x.IsTicketPaymentType()).Sum(x => x.ReceivedAmountInHomeCurrency);
            }

            return result;
        }

        /// <summary>
        /// Maps the application locale to a currency label resource; only Czech and English are
        /// handled.
        /// </summary>
        private string GetHomeCurrencyShortcutByAppLocaleAndPrinterLocale()
        {
            switch (this.StwApplicationLocaleEnum)
            {
                case Common.Constants.Enums.StwApplicationLocaleEnum.Czech:
                    {
                        return GetLocalizedString("CzechCurrencySymbol");
                    }
                case Common.Constants.Enums.StwApplicationLocaleEnum.English:
                    {
                        return GetLocalizedString("CurrencySymbol");
                    }
                default:
                    {
                        // Any other locale stops printing with an exception that names the locale.
                        throw new Exception($"Cannot map stw application locale {this.StwApplicationLocaleEnum:G} and get home currency shortcut.");
                    }
            }
        }
    }
}
