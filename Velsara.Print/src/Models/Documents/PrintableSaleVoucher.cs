/*
 * Print model for a sale voucher: extends the accountable document with an optional tax date,
 * payment type details, a refund flag and a returned-amount flag that defaults to true.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Print.DataTypes;
using Velsara.Print.Models.Interfaces;
using System;
using System.Collections.Generic;

namespace Velsara.Print.Models.Documents
{
    public class PrintableSaleVoucher : PrintableAccountableDocument, IPrintableSaleVoucher
    {
        public DateTime? DateTax { get; set; }

        public List<PaymentTypePrintInfo> PaymentTypePrintInfos { get; set; }

        public bool IsReturnedAmountCalculatedFromTicketPaymentType { get; set; } = true;

        public bool IsRefundingSaleVoucher { get; set; }
    }
}
