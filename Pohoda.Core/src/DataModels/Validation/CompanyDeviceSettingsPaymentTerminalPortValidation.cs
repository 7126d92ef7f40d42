/*
 * Wraps the inherited port check for CompanyDeviceSettings so that it runs only while the payment
 * terminal is used, and reports a null port with a terminal-specific message before the base
 * validation sees the value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Validation.NetValidation;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	public class CompanyDeviceSettingsPaymentTerminalPortValidation : PortValidation
	{
		protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
		{
			if (validationContext.ObjectInstance is not CompanyDeviceSettings entity)
			{
				// Any other object type throws ArgumentException instead of passing.
				throw new ArgumentException($"Validation '{nameof(CompanyDeviceSettingsPaymentTerminalPortValidation)}' is applied to the wrong entity. Current object type: {validationContext.ObjectInstance.GetType().Name}");
			}

			if (entity.IsPaymentTerminalUsed == false)
			{
				return ValidationResult.Success;
			}

			if (value == null)
			{
				return new ValidationResult(SharedStrings.NoTerminalPortSpecified, Enumerables.Create(validationContext.MemberName));
			}

			return base.IsValid(value, validationContext);
		}
	}
}
