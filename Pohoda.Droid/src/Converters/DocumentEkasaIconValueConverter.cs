using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    /// <summary>
    /// Shows the eKasa state of a sale voucher.
    /// </summary>
    public class DocumentEkasaIconValueConverter : MvxValueConverter<SaleVoucherEkasa, int>
    {
        protected override int Convert(SaleVoucherEkasa value, Type targetType, object parameter, CultureInfo culture)
        {
            // A voucher without eKasa data shows the same online icon as a printed one.
            if (value == null)
            {
                return Resource.Drawable.material_icon_online;
            }

            switch (value.Status)
            {
                case EkasaStatusEnum.NotPrinted:
                    return Resource.Drawable.material_icon_unsent_to_ekasa;

                case EkasaStatusEnum.Printed:
                    return Resource.Drawable.material_icon_online;

                // Any status other than NotPrinted or Printed is shown as an error.
                default:
                    return Resource.Drawable.material_icon_ekasa_error;
            }
        }
    }
}
