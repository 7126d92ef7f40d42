/*
 * Maps an accountancy type to display text: DanovaEvidence gets the AccountancyTypeDE string and
 * every other value gets AccountancyTypePU.
 */
using Pohoda.Core.DataModels.Enums;
using System;
using MvvmCross.Converters;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class AccountancyTypeValueConverter : MvxValueConverter<AccountancyTypeEnum, string>
    {
        protected override string Convert(AccountancyTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == AccountancyTypeEnum.DanovaEvidence)
            {
                return SharedStrings.AccountancyTypeDE;
            }
            // Any value other than DanovaEvidence lands here, including enum members added later.
            return SharedStrings.AccountancyTypePU;
        }
    }
}
