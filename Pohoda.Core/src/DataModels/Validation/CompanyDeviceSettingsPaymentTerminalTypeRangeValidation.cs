/*
 * Applies the inherited RangeEnum check to the payment terminal type of CompanyDeviceSettings, but
 * only while the terminal is in use. A null selection is reported with its own message and never
 * reaches the base check.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Attributes;
using Velsara.Common.Util;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.Validation
{
	public class CompanyDeviceSettingsPaymentTerminalTypeRangeValidation : RangeEnum
	{
		/// <summary>
		/// enumType and isNullValueAllowed are passed unchanged to RangeEnum, and non-null values
		/// are judged by that base class.
		/// </summary>
		public CompanyDeviceSettingsPaymentTerminalTypeRangeValidation(Type enumType, bool isNullValueAllowed = false) : base(enumType, isNullValueAllowed)
		{
		}

		protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
		{
			if (validationContext.ObjectInstance is not CompanyDeviceSettings entity)
			{
				// Used on any other type, the attribute throws instead of passing.
				throw new ArgumentException($"Validation '{nameof(CompanyDeviceSettingsPaymentTerminalTypeRangeValidation)}' is applied to the wrong entity. Current object type: {validationContext.ObjectInstance.GetType().Name}");
			}

			if (entity.IsPaymentTerminalUsed == false)
			{
				return ValidationResult.Success;
			}

			if (value == null)
			{
				return new ValidationResult(SharedStrings.NoTerminalTypeSelected, Enumerables.Create(validationContext.MemberName));
			}

			return base.IsValid(value, validationContext);
		}
	}
}
