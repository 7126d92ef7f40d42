using System;

namespace Pohoda.Core.Extensions
{
    public static class FlagEnumExtensions
    {
        /// <summary>
        /// Adds a flag to the enum.
        /// </summary>
        /// <typeparam name="TEnum">The type of enum.</typeparam>
        /// <param name="value">The <see cref="Enum"/>.</param>
        /// <param name="addedFlag">The flag to be added.</param>
        /// <returns>The new <see cref="Enum"/> value with the flag.</returns>
        public static TEnum AddFlag<TEnum>(this TEnum value, TEnum addedFlag)
            where TEnum : Enum
        {
            // Convert.ToInt32 limits this to enums whose values fit in an int; a larger value
            // throws OverflowException.
            var intValue = Convert.ToInt32(value);
            var flagValue = Convert.ToInt32(addedFlag);

            intValue |= flagValue;
            // Enum.Parse accepts the numeric string even when the combined value has no named
            // member.
            return (TEnum)Enum.Parse(typeof(TEnum), intValue.ToString(), true);
        }

        /// <summary>
        /// Removes a flag from the enum..
        /// </summary>
        /// <param name="value">The <see cref="Enum"/>.</param>
        /// <param name="removedFlag">The flag to be removed.</param>
        /// <typeparam name="TEnum">The type of enum.</typeparam>
        /// <returns>The new <see cref="Enum" /> value without the flag.</returns>
        public static TEnum RemoveFlag<TEnum>(this TEnum value, TEnum removedFlag)
            where TEnum : Enum
        {
            var intValue = Convert.ToInt32(value);
            var flagValue = Convert.ToInt32(removedFlag);

            // Clearing a flag that is not set leaves the value as it was.
            intValue &= ~flagValue;
            return (TEnum)Enum.Parse(typeof(TEnum), intValue.ToString(), true);
        }
    }
}
