/*
 * Ignores the bound value and returns the issued-offer add drawable: the plain one in Slovak
 * locale, the mirrored one otherwise, with the locale read on every conversion.
 */
using MvvmCross.Converters;
using Pohoda.Core.Util;
using System;
using System.Globalization;

namespace Pohoda.Droid.Converters
{
    public class AddIssuedOfferIconValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ApplicationLocale.IsSlovak ?
                Resource.Drawable.ic_cz_sk_file_issued_offer_add : Resource.Drawable.ic_cz_sk_file_issued_offer_add_mirrored;
        }
    }
}
