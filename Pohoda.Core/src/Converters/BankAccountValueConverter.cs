/*
 * Resolves a bank account Guid to the account name through the session's bank account list. An
 * unknown Guid gives an empty string.
 */
using Pohoda.Core.DataModels;
using System;
using Pohoda.Core.DataModels.Extensions;
using System.Linq;
using MvvmCross.Converters;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class BankAccountValueConverter : MvxValueConverter<Guid, string>
    {
        protected override string Convert(Guid value, Type targetType, object parameter, CultureInfo culture)
        {
            var bankAccounts = App.Session.BankAccounts;
            // SingleOrDefault throws if two accounts in the session share the Guid.
            var bankAccount = bankAccounts.SingleOrDefault(x => x.Guid == value);
            return bankAccount != null ? bankAccount.Name : string.Empty;
        }
    }
}
