/*
 * Prints sale vouchers as receipts. The voucher type picks the print manager: deposit, withdrawal
 * and ordinary sale vouchers each resolve their own generic manager from the IoC container, and
 * any other type throws. The fill step adds the tax date, one payment print line per payment
 * matched against the session's payment types, and a refund flag. The footer comes from the
 * company, except in English culture or for deposits and withdrawals.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services;
using Velsara.Common.Constants.Enums;
using System;
using System.Collections.Generic;
using MvvmCross;
using Velsara.Common.Extensions;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using Velsara.Print.Models;
using Velsara.Print.DataTypes;
using System.Linq;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class SaleVoucherReceiptPrintService : AccountableDocumentReceiptPrintService<SaleVoucher, SaleVoucherItem, PrintableSaleVoucher>
    {
        protected override IPrintManager<PrintableSaleVoucher> CreatePrintManager(SaleVoucher saleVoucher)
        {
            // Example: a Withdrawal voucher resolves SaleVoucherWithdrawalPrintManager. A type
            // outside the three listed cases reaches default and throws.
            switch (saleVoucher.SaleVoucherType)
            {
                case SaleVoucherType.Deposit:
                    return Mvx.IoCProvider.Resolve<SaleVoucherDepositPrintManager<PrintableSaleVoucher>>();

                case SaleVoucherType.Withdrawal:
                    return Mvx.IoCProvider.Resolve<SaleVoucherWithdrawalPrintManager<PrintableSaleVoucher>>();

                case SaleVoucherType.SaleVoucher:
                    return Mvx.IoCProvider.Resolve<SaleVoucherSaleVoucherPrintManager<PrintableSaleVoucher>>();

                default:
                    throw new Exception(SharedStrings.ParagonPrintingIsNotSupportedForTheSpecifiedSaleVoucherType);
            }
        }

        protected override void FillPrintableDocument(SaleVoucher saleVoucher, PrintableSaleVoucher printableSaleVoucher)
        {
            base.FillPrintableDocument(saleVoucher, printableSaleVoucher);

            FillPrintableSaleVoucher(saleVoucher, printableSaleVoucher);
        }

        private void FillPrintableSaleVoucher(SaleVoucher saleVoucher, PrintableSaleVoucher printableSaleVoucher)
        {
            // The printed tax date is the voucher's Date.
            printableSaleVoucher.DateTax = saleVoucher.Date;
            printableSaleVoucher.PaymentTypePrintInfos = GetPaymentTypePrintInfos(saleVoucher);
            // Set to false for every sale voucher, whatever its payments.
            printableSaleVoucher.IsReturnedAmountCalculatedFromTicketPaymentType = false;
            // True only when the refund document type is IssuedInvoice or SaleVoucher; any other
            // value leaves it false.
            printableSaleVoucher.IsRefundingSaleVoucher = saleVoucher.RefundDocumentType.In(RefundDocumentTypeEnum.IssuedInvoice, RefundDocumentTypeEnum.SaleVoucher);
        }

        private List<PaymentTypePrintInfo> GetPaymentTypePrintInfos(SaleVoucher saleVoucher)
        {
            // Null or empty payments yield null rather than an empty list.
            if (saleVoucher.SaleVoucherPayments.IsNullOrEmpty())
            {
                return null;
            }

            List<PaymentTypePrintInfo> printableSaleVoucherPayments = new List<PaymentTypePrintInfo>();
            foreach (SaleVoucherPayment saleVoucherPayment in saleVoucher.SaleVoucherPayments)
            {
                // A payment is skipped when the session payment type list is null or has no entry
                // with its GUID. For example, three payments with one unknown type give two
                // entries. If every payment is skipped, the result is an empty list, not null.
                PaymentType paymentType = App.Session.PaymentTypes?.FirstOrDefault(x => x.Guid == saleVoucherPayment.PaymentTypeGuid);
                if (paymentType == null)
                {
                    continue;
                }

                printableSaleVoucherPayments.Add(new PaymentTypePrintInfo
                {
                    Code = paymentType.GeneralPaymentTypeCode,
                    Name = paymentType.Name,
                    ReceivedAmount = saleVoucherPayment.ReceivedAmount,
                    ReceivedAmountInHomeCurrency = saleVoucherPayment.ReceivedAmountInHomeCurrency
                });
            }

            return printableSaleVoucherPayments;
        }

        protected override void AddFooterForPrint(PrintableCompany printableCompany, SaleVoucher document)
        {
            // In English culture, or for deposit and withdrawal vouchers, the footer is left as
            // the caller set it; otherwise the company footer is written.
            if (IsCurrentCultureInEnglish || document.SaleVoucherType.In(SaleVoucherType.Deposit, SaleVoucherType.Withdrawal))
            {
                return;
            }

            var currentCompany = App.Session.Company;
            printableCompany.Footer = currentCompany.FooterForPrint;
        }
    }
}
