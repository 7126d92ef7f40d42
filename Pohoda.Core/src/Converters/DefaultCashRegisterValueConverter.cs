/*
 * Tells whether a cash register Guid is the effective default for the current session.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class DefaultCashRegisterValueConverter : MvxValueConverter<Guid, bool>
    {
        protected override bool Convert(Guid value, Type targetType, object parameter, CultureInfo culture)
        {
            // The user's own default wins, and the company default is used only when the user has
            // none (null).
            return (App.Session.UserInfo.DefaultCashRegisterGuid ?? App.Session.Company.DefaultCashRegisterGuid) == value;
        }
    }
}
