// Stands in for MvvmCross: reads a converter parameter or bound value as a flag.
using System;
using System.Globalization;

namespace MvvmCross.Base
{
    public static class MvxCoreExtensions
    {
        /// <summary>
        /// null is false; a bool is itself; text is parsed as a bool or a number; any other value
        /// is true unless it equals its type's default (0, empty Guid…).
        /// </summary>
        public static bool ConvertToBooleanCore(this object value)
        {
            switch (value)
            {
                case null:
                    return false;
                case bool flag:
                    return flag;
                case string text:
                    if (bool.TryParse(text, out bool parsedFlag))
                    {
                        return parsedFlag;
                    }
                    return decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal number) && number != 0;
            }

            Type type = value.GetType();
            return !type.IsValueType || !value.Equals(Activator.CreateInstance(type));
        }
    }
}
