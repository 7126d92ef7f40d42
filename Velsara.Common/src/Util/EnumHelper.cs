/*
 * Enumerates the values of an enum type, and finds a member by its Description attribute or,
 * failing that, by its field name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Velsara.Common.Extensions;

namespace Velsara.Common.Util
{
    public static class EnumHelper
    {
        public static List<TEnum> GetEnumValuesAsList<TEnum>()
            where TEnum : Enum
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().AsList();
        }

        /// <summary>
        /// Unlike the list version above, this returns the cast sequence itself without building a
        /// list.
        /// </summary>
        public static IEnumerable<TEnum> GetEnumValues<TEnum>()
            where TEnum : Enum
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
        }

        /// <summary>
        /// Gets enum member corresponding to given string value, if any.
        /// </summary>
        /// <param name="description">Either enum member description or name.</param>
        /// <returns>Matching enum member, if any.</returns>
        public static TEnum GetValueByDescription<TEnum>(string description)
            where TEnum : Enum
        {
            Type type = typeof(TEnum);
            // Every description is checked before any name, so a description can shadow another
            // member's name. For example, if member A has Description "B" and a member B also
            // exists, passing "B" returns A.
            FieldInfo[] fields = type.GetFields();
            foreach (FieldInfo field in fields)
            {
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    // String == here is ordinal and case-sensitive, so "Foo" does not match "foo".
                    if (attribute.Description == description)
                    {
                        return (TEnum)field.GetValue(null);
                    }
                }
            }

            foreach (FieldInfo field in fields)
            {
                if (field.Name == description)
                {
                    return (TEnum)field.GetValue(null);
                }
            }

            // With no match in either pass, it throws ArgumentException naming the description
            // parameter; there is no default fallback value.
            throw new ArgumentException($"{nameof(GetValueByDescription)} Not found.",
                nameof(description));
        }
    }
}
