/*
 * Checks a text value as an e-mail list through IEmailValidationService, which is resolved from
 * the MvvmCross container on each call; null or empty text passes.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Extensions;
using Velsara.Common.Services.Interfaces;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	public class EmailValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (value == null || string.IsNullOrEmpty(value.ToString()))
			{
				return ValidationResult.Success;
			}

			IEmailValidationService service = MvvmCross.Mvx.IoCProvider.Resolve<IEmailValidationService>();
			// The whole string is passed as one list, and a false result yields the error under
			// the validated member.
			if (service.IsEmailListValid(value.ToString()) == false)
			{
				return new ValidationResult(SharedStrings.ValidationInvalidEmail, Enumerables.Create(validationContext.MemberName));
			}

			return ValidationResult.Success;
		}
	}
}
