/*
 * Validation attribute that accepts an int, a string or an enum value only if it is defined in
 * EnumType; a string is matched against member names, and null passes only when IsNullValueAllowed
 * is set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels.Validation.Common
{
	public class RangeEnum : ValidationAttribute
	{
		public Type EnumType { get; private set; }
		public bool IsNullValueAllowed { get; private set; }

		public RangeEnum(Type enumType)
		{
			EnumType = enumType;
			ErrorMessageResourceType = typeof(SharedStrings);
			ErrorMessageResourceName = nameof(SharedStrings.EnumOutOfRange);
		}

		/// <summary>
		/// This overload sets no error-message resource, and a call with only the enum type binds
		/// to the first constructor, since C# prefers the overload without optional parameters.
		/// </summary>
		public RangeEnum(Type enumType, bool isNullValueAllowed = false)
		{
			EnumType = enumType;
			IsNullValueAllowed = isNullValueAllowed;
		}

		public override bool IsValid(object value)
		{
			if (value != null)
			{
				if (value is int intValue)
				{
					return Enum.IsDefined(EnumType, intValue);
				}

				if (value is string)
				{
					return Enum.IsDefined(EnumType, value);
				}

				if (value is Enum)
				{
					return Enum.IsDefined(EnumType, value);
				}

				// Values of any other type, such as a long, throw instead of failing validation.
				throw new ArgumentException("Specified value of enum is not valid.");
			}

			return IsNullValueAllowed;
		}
	}
}
