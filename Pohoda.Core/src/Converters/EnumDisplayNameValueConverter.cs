/*
 * Turns an enum value into text for MvvmCross bindings: the [Display] name of the matching enum
 * field, or the value's ToString() when no field or attribute is found.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
	public class EnumDisplayNameValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetEnumDisplayName((Enum)value);
		}

		private static string GetEnumDisplayName(Enum value)
		{
			// Matching by ToString() finds a field only for a single named member; a combined
			// flags value such as "A, B" or an undefined number finds none and falls back to
			// ToString().
			var member = value.GetType().GetTypeInfo().DeclaredFields.FirstOrDefault(x => x.Name == value.ToString());

			if (member == null)
			{
				return value.ToString();
			}

			var attribute = member.GetCustomAttribute<DisplayAttribute>();
			if (attribute == null)
			{
				return value.ToString();
			}

			return attribute.GetName();
		}
	}
}
