/*
 * Puts payment-terminal rules in front of the inherited IP address check for
 * CompanyDeviceSettings. Nothing is checked while the terminal is unused, a missing address gets
 * its own message, and only a non-empty string reaches the base validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.Validation.NetValidation;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	public class CompanyDeviceSettingsPaymentTerminalIpAddressValidation : IpAddressValidation
	{
		protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
		{
			if (validationContext.ObjectInstance is not CompanyDeviceSettings entity)
			{
				// Placing the attribute on any other type is treated as a programming error and
				// throws instead of returning a result.
				throw new ArgumentException($"Validation '{nameof(CompanyDeviceSettingsPaymentTerminalIpAddressValidation)}' is applied to the wrong entity. Current object type: {validationContext.ObjectInstance.GetType().Name}");
			}

			if (entity.IsPaymentTerminalUsed == false)
			{
				return ValidationResult.Success;
			}

			if ((value is string ipAddress) == false || ipAddress.IsNullOrEmpty())
			{
				return new ValidationResult(SharedStrings.IpAddressOfTerminalIsNotSpecified, Enumerables.Create(validationContext.MemberName));
			}

			return base.IsValid(value, validationContext);
		}
	}
}
