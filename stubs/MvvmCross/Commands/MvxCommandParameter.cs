// Stands in for MvvmCross: turns an untyped command parameter into the command's parameter type.
using System;

namespace MvvmCross.Commands
{
    internal static class MvxCommandParameter
    {
        public static T Cast<T>(object parameter)
        {
            if (parameter == null)
            {
                return default;
            }
            if (parameter is T typed)
            {
                return typed;
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(parameter, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
