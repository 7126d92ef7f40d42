/*
 * Shows the name of the price type whose reverse-charge and VAT-included flags both equal the two
 * booleans derived from the given price VAT value. With no matching entry the text is empty.
 */
using Pohoda.Core.DataModels.GeneralListItems;
using System;
using Pohoda.Core.DataModels.Extensions.GeneralLists;
using Velsara.Common.Extensions;
using Velsara.Common.Extensions.SpecificEnumExtensions;
using MvvmCross.Converters;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Název typu ceny (s daní/bez daně) podle nastavení DPH
    /// </summary>
    public class CompanyPriceTypeValueConverter : MvxValueConverter<Velsara.Common.Constants.Enums.PriceVatTypeEnum, string>
    {
        protected override string Convert(Velsara.Common.Constants.Enums.PriceVatTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both flags must match at once; a type that matches on only one of them is not
            // chosen.
            var priceType = PriceType.Items.Find(x => x.IsReverseCharge == value.ToReverseChargeBool() && x.IsVatIncluded == value.ToPayVatBool());
            if (priceType == null)
            {
                return string.Empty;
            }
            return priceType.Value;
        }
    }
}
