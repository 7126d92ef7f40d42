/*
 * Turns payment type codes into display names, substituting English text from the en-GB resources
 * when printing in English. A static dictionary, built on first use, maps each code to its English
 * resource string. The sale voucher method falls back to the code when the name is blank, and to
 * that local name when no English text is found. The enum method returns only the English text.
 */
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using Velsara.Pdf.Resources;
using System.Collections.Generic;
using System.Globalization;

namespace Velsara.Pdf.Extensions
{
	internal static class PaymentTypePdfExtensions
	{
		private static Dictionary<string, string> paymentTypeByCodeInEnglishDictionary;
		private static Dictionary<string, string> PaymentTypeByCodeInEnglishDictionary
		{
			get
			{
				// The built dictionary is cached in the field; concurrent first accesses may each
				// build their own copy, and every copy holds the same entries.
				var englishStringsDictionary = paymentTypeByCodeInEnglishDictionary;
				if (englishStringsDictionary == null)
				{
					englishStringsDictionary = new Dictionary<string, string>();
					englishStringsDictionary.Add("cash", GetEnglishString("PaymentTypeCash"));
					englishStringsDictionary.Add("transfer", GetEnglishString("PaymentTypeTransfer"));
					englishStringsDictionary.Add("delivery", GetEnglishString("PaymentTypeDelivery"));
					englishStringsDictionary.Add("foreignCurrency", GetEnglishString("PaymentTypeForeignCurrency"));
					englishStringsDictionary.Add("creditCard", GetEnglishString("PaymentTypeCreditCard"));
					englishStringsDictionary.Add("cheque", GetEnglishString("PaymentTypeCheque"));
					englishStringsDictionary.Add("advance", GetEnglishString("PaymentTypeAdvance"));
					englishStringsDictionary.Add("other", GetEnglishString("PaymentTypeOther"));
					englishStringsDictionary.Add("ticket", GetEnglishString("PaymentTypeTicket"));
					paymentTypeByCodeInEnglishDictionary = englishStringsDictionary;
				}

				return englishStringsDictionary;
			}
		}

		/// <summary>
		/// Gets the saleVoucher's paymentType's name, in English when printing in English.
		/// </summary>
		internal static string GetLocalizedSaleVoucherPaymentTypeName(this SaleVoucherPaymentTypePdfInfo paymentType, bool isPrintingInEnglish)
		{
			var localizedPaymentTypeName = paymentType.Name.IsNullOrWhiteSpace() ? paymentType.Code : paymentType.Name;

			if (!isPrintingInEnglish)
			{
				return localizedPaymentTypeName;
			}

			// Unknown codes return null, which sends them back to the local name. Keys match
			// case-sensitively, so "cheque" finds its English text but "Cheque" does not.
			var englishPaymentTypeName = PaymentTypeByCodeInEnglishDictionary.GetValueOrDefault(paymentType.Code);
			if (!englishPaymentTypeName.IsNullOrWhiteSpace())
			{
				return englishPaymentTypeName;
			}

			return localizedPaymentTypeName;
		}
		internal static string GetLocalizedPaymentTypeName(this PaymentTypeEnum paymentType)
		{
			// Returns null when the enum's name is not exactly one of the dictionary keys.
			return PaymentTypeByCodeInEnglishDictionary.GetValueOrDefault(paymentType.ToString());
		}

		private static string GetEnglishString(string resource)
		{
			// Reads the resource in the en-GB culture whatever the current UI culture is.
			return PdfStrings.ResourceManager.GetString(resource, CultureInfo.GetCultureInfo("en-GB"));
		}
	}
}
