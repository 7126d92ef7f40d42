/*
 * Chooses a grid text style for a business partner: the company style when the partner's company
 * name has at least one non-whitespace character, otherwise the personal style.
 */
using Pohoda.Core.DataModels;
using Velsara.Common.Extensions;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class BusinessPartnerNameStyleForGridValueConverter : MvxValueConverter<BusinessPartner, int>
    {
        protected override int Convert(BusinessPartner value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null partner throws when CompanyName is read.
            if (!value.CompanyName.IsNullOrWhiteSpace())
            {
                return Resource.Style.CompanyBusinessPartner;
            }

            return Resource.Style.PersonalBusinessPartner;
        }
    }
}
