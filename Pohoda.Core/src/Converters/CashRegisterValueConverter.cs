/*
 * Resolves a cash register Guid to the register name through the session's cash register list. An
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
    public class CashRegisterValueConverter : MvxValueConverter<Guid, string>
    {
        protected override string Convert(Guid value, Type targetType, object parameter, CultureInfo culture)
        {
            var cashRegisters = App.Session.CashRegisters;
            // SingleOrDefault throws if two registers in the session share the Guid.
            var cashRegister = cashRegisters.SingleOrDefault(x => x.Guid == value);
            return cashRegister != null ? cashRegister.Name : string.Empty;
        }
    }
}
