/*
 * Maps payment type codes to English display names read from the report resources under the en-GB
 * culture. When a code is not in the table, the payment type's own Name is used. It also tells
 * whether a payment type is the ticket type. The lookup table is built on first use and kept in a
 * static field, so each resource string is read only once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Velsara.Common.Extensions;
using Velsara.Print.DataTypes;
using Velsara.Print.Resources;

namespace Velsara.Print.Extensions
{
    public static class PaymentTypePrintInfoExtensions
    {
        private const string TicketCode = "ticket";
        private static Dictionary<string, string> paymentTypeByCodeInEnglishDictionary;

        /// <summary>
        /// Built on the first read. Later reads return the same cached dictionary, so the resource
        /// lookups run once.
        /// </summary>
        private static Dictionary<string, string> PaymentTypeByCodeInEnglishDictionary =>
            paymentTypeByCodeInEnglishDictionary ?? (paymentTypeByCodeInEnglishDictionary = new Dictionary<string, string>()
            {
                { "cash", GetLocalizedString("Cash") },
                { "transfer", GetLocalizedString("Transfer") },
                { "delivery", GetLocalizedString("Delivery") },
                { "foreignCurrency", GetLocalizedString("ForeignCurrency") },
                { "creditCard", GetLocalizedString("CreditCard") },
                { "cheque", GetLocalizedString("Cheque") },
                { "advance", GetLocalizedString("Advance") },
                { "other", GetLocalizedString("Other") },
                { TicketCode, GetLocalizedString("Ticket") },
            });

        public static string GetPaymentTypeNameInEnglish(this PaymentTypePrintInfo documentPaymentMethod)
        {
            // A code with no entry gives null here, and the next line then falls back to the
            // payment type's own Name.
            var englishPaymentTypeName = PaymentTypeByCodeInEnglishDictionary.GetValueOrDefault(documentPaymentMethod.Code);
            return englishPaymentTypeName ?? documentPaymentMethod.Name;
        }

        private static string GetLocalizedString(string resource)
        {
            // The culture is fixed to en-GB, so the result ignores the current UI culture.
            return ReceiptReportStrings.ResourceManager.GetString(resource, CultureInfo.GetCultureInfo("en-GB"));
        }

        public static bool IsTicketPaymentType(this PaymentTypePrintInfo paymentTypePrintInfo)
        {
            // Ordinal, case-sensitive string equality, so only the exact code "ticket" matches.
            return paymentTypePrintInfo.Code == TicketCode;
        }
    }
}
