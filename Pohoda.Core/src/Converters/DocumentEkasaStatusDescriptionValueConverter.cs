/*
 * Turns the eKasa print state of a sale voucher into a localized status text for display.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Converters
{
    public class DocumentEkasaStatusDescriptionValueConverter : MvxValueConverter<SaleVoucherEkasa, string>
    {
        protected override string Convert(SaleVoucherEkasa value, Type targetType, object parameter, CultureInfo culture)
        {
            // A voucher with no eKasa record is reported the same way as one whose status is
            // NotPrinted.
            if (value == null)
            {
                return SharedStrings.EkasaWasNotPrinted;
            }
            switch (value.Status)
            {
                case EkasaStatusEnum.NotPrinted: return SharedStrings.EkasaWasNotPrinted;
                case EkasaStatusEnum.Printed: return SharedStrings.EkasaWasPrinted;
                case EkasaStatusEnum.Error: return SharedStrings.EkasaErrorPrinting;
                // Any status value not listed above is reported as a printing error, so new enum
                // members show as errors until mapped.
                default: return SharedStrings.EkasaErrorPrinting;
            }
        }
    }
}
