/*
 * Reads string metadata from attributes on enum members, falling back to the member name, and
 * converts between enum types by numeric value. The description and display-name helpers all go
 * through GetAttributeValue. It finds the member whose name equals value.ToString() and applies a
 * selector to the first matching attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Velsara.Common.Attributes;

namespace Velsara.Common.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription<TEnum>(this TEnum enumValue)
            where TEnum : Enum
        {
            return enumValue.GetAttributeValue<TEnum, DescriptionAttribute>(attribute => attribute.Description);
        }

        public static string GetLocalizedDescription<TEnum>(this TEnum enumValue)
        where TEnum : Enum
        {
            return enumValue.GetAttributeValue<TEnum, LocalizedDescriptionAttribute>(attribute => attribute.Description);
        }

        public static string GetDisplayName<TEnum>(this TEnum value)
            where TEnum : Enum
        {
            return value.GetAttributeValue<TEnum, DisplayAttribute>(attribute => attribute.GetName());
        }

        public static string GetAttributeValue<TEnum, TAttribute>(this TEnum value, Func<TAttribute, string> resultSelectorFunc)
            where TEnum : Enum where TAttribute : System.Attribute
        {
            return value.GetAttributeValue<TEnum, TAttribute, string>(resultSelectorFunc, e => e.ToString());
        }

        public static TResult GetAttributeValue<TEnum, TAttribute, TResult>(this TEnum value, Func<TAttribute, TResult> resultSelectorFunc, Func<TEnum, TResult> defaultValueSelectorFunc)
            where TEnum : Enum where TAttribute : System.Attribute
        {
            // Only attributes declared on the member itself count. A value whose ToString is not a
            // single member name, such as a flag combination or an undefined number, finds no
            // member, and First throws InvalidOperationException.
            TAttribute attribute = (TAttribute)value.GetType().GetMember(value.ToString()).First().GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault();

            // The fallback applies only when the attribute is missing; an attribute whose selector
            // returns null yields null.
            return attribute != null
                ? resultSelectorFunc(attribute)
                : defaultValueSelectorFunc(value);
        }

        public static bool TryConvertToEnum<TSourceEnum, TTargetEnum>(this TSourceEnum sourceValue, out TTargetEnum resultValue)
            where TSourceEnum : Enum where TTargetEnum : Enum
        {
            bool conversionSuccessful = false;

            resultValue = default;

            // The number is taken in the source enum's underlying type, and Enum.IsDefined throws
            // ArgumentException unless that matches the target's underlying type. Matching is by
            // number, not name: a source member with value 3 maps to the target member with value
            // 3.
            TypeCode typeCode = sourceValue.GetTypeCode();
            var numericValue = Convert.ChangeType(sourceValue, typeCode);
            if (Enum.IsDefined(typeof(TTargetEnum), numericValue))
            {
                resultValue = (TTargetEnum)Enum.ToObject(typeof(TTargetEnum), numericValue);
                conversionSuccessful = true;
            }

            return conversionSuccessful;
        }

        /// <summary>
        /// Returns the same success flag, with defaultValue in resultValue on failure.
        /// </summary>
        public static bool TryConvertToEnum<TSourceEnum, TTargetEnum>(this TSourceEnum sourceValue, TTargetEnum defaultValue, out TTargetEnum resultValue)
            where TSourceEnum : Enum where TTargetEnum : Enum
        {
            var result = sourceValue.TryConvertToEnum(out resultValue);
            if (!result)
            {
                resultValue = defaultValue;
            }

            return result;
        }

        public static int[] ConvertToInt<TEnum>(this IEnumerable<TEnum> enumList)
        {
            // Unboxing to int only succeeds for enums whose underlying type is int; others throw
            // InvalidCastException when ToArray runs.
            return enumList.Cast<int>().ToArray();
        }

    }
}
