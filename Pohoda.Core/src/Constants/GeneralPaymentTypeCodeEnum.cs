/*
 * Collects the payment type code strings and fixed groups of them used to classify payments. Both
 * the creditCard and creditcard spellings exist as separate constants. The card and bank-account
 * groups contain both spellings, so a case-sensitive List.Contains check matches either one. Each
 * group is built from the constants through Create and copied into a List.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Util;
using static Velsara.Common.Util.Enumerables;

namespace Pohoda.Core.Constants
{
    public static class GeneralPaymentTypeCodeEnum
    {
        public const string Advance = "advance";
        public const string Cash = "cash";
        public const string Compensation = "compensation";
        public const string CreditCard = "creditCard";
        public const string Creditcard = "creditcard";
        public const string Delivery = "delivery";
        public const string Draft = "draft";
        public const string Encashment = "encashment";
        public const string Cheque = "cheque";
        public const string Postal = "postal";
        public const string ForeignCurrency = "foreignCurrency";
        public const string Transfer = "transfer";
        public const string Ticket = "ticket";

        /// <summary>
        /// Only the creditCard spelling is included here, so a creditcard code is not treated as a
        /// sale voucher type.
        /// </summary>
        public static readonly List<string> TypesUsedForSaleVoucher =
            Create(Delivery, Cash, Cheque, CreditCard).ToList();

        /// <summary>
        /// Delivery counts as cash here, but it is not in the withdrawal or deposit group.
        /// </summary>
        public static readonly List<string> TypesConsideredAsCash = Create(Cash, Delivery).ToList();

        public static readonly List<string> TypesWithBankAccountNeeded = Create(CreditCard, Creditcard, Transfer).ToList();

        public static readonly List<string> TypesWithCreditCardType = Create(CreditCard, Creditcard).ToList();

        /// <summary>
        /// Foreign currency payments qualify for withdrawal or deposit together with cash.
        /// </summary>
        public static readonly List<string> TypesForWithdrawalOrDeposit = Create(Cash, ForeignCurrency).ToList();

        public static readonly List<string> TypesForTicket = Create(Ticket).ToList();

        public static readonly List<string> TypesConsideredAsCashAndTicket = Create(Cash, Delivery, Ticket).ToList();

        /// <summary>
        /// The rounding group holds Ticket and Cash, without Delivery.
        /// </summary>
        public static readonly List<string> TypesForDocumentRoundingMath2One = Create(Ticket, Cash).ToList();
    }
}
