/*
 * Maps a registration number type to its display text for data binding. Serial number and batch
 * each get their own shared string, and any other value falls back to the "none" text.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Converters
{
    public class RegistrationNumberTypeToTextConverter : MvxValueConverter<RegistrationNumberEnum, string>
    {
        protected override string Convert(RegistrationNumberEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RegistrationNumberEnum.SerialNumber: return SharedStrings.RegistrationNumberTypeSerialNumber;
                case RegistrationNumberEnum.Batch: return SharedStrings.RegistrationNumberTypeBatch;
                // Every value other than SerialNumber and Batch gets this text, including
                // undefined numbers cast to the enum.
                default: return SharedStrings.RegistrationNumberTypeNone;
            }
        }
    }
}
