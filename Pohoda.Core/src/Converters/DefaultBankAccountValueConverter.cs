/*
 * Tells whether a bank account Guid equals the default bank account Guid of the company in the
 * current session.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class DefaultBankAccountValueConverter : MvxValueConverter<Guid, bool>
    {
        protected override bool Convert(Guid value, Type targetType, object parameter, CultureInfo culture)
        {
            return App.Session.Company.DefaultBankAccountGuid == value;
        }
    }
}
