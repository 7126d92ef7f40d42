/*
 * Checks the exchange rate of foreign-currency documents and sale voucher payments, and reports it
 * as a required field when it is invalid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class ExchangeRateValidation : ValidationAttribute
	{

		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			bool isExchangeRateValid = false;

			// An instance of neither type leaves the flag false and so fails; if it is both, the
			// SaleVoucherPayment check below decides.
			if (validationContext.ObjectInstance is IForeignCurrencyDocument doc)
			{
				isExchangeRateValid = IsExchangeRateValid(doc.ExchangeRate, doc.ExchangeRateQuantity);
			}
			if (validationContext.ObjectInstance is SaleVoucherPayment sp)
			{
				isExchangeRateValid = IsExchangeRateValid(sp.ExchangeRate, sp.ExchangeRateQuantity);
			}

			if (!isExchangeRateValid)
			{
				return new ValidationResult(string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.DocumentExchangeRate), Enumerables.Create(validationContext.MemberName));
			}
			return ValidationResult.Success;
		}

		private bool IsExchangeRateValid(decimal? exchangeRate, int? exchangeRateQuantity)
		{
			// Rate and quantity both empty is valid, but a quantity without a rate is not; the
			// quantity is otherwise unchecked.
			if (!exchangeRate.HasValue && !exchangeRateQuantity.HasValue)
			{
				return true;
			}
			if (exchangeRate.HasValue == false)
			{
				return false;
			}
			// Counts the characters of the rate with trailing zeros dropped, including the
			// separator and sign: 25.1230 gives 25.123, six characters, which passes, while more
			// than 12 characters fails.
			int numberOfDigitsForRate = exchangeRate.Value.ToString("0.##########").Length;
			return numberOfDigitsForRate > 0 && numberOfDigitsForRate <= 12;
		}
	}
}
