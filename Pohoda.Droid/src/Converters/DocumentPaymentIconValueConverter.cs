/*
 * Turns a document's payment status into a coloured arrow drawable id for list bindings: green for
 * Paid, brown for PartimentPaid and red for Unpaid.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    /// <summary>
    /// Any other payment status returns 0, meaning no drawable resource, so the image shows
    /// nothing.
    /// </summary>
    public class DocumentPaymentIconValueConverter : MvxValueConverter<DocumentPaymentStatus, int>
    {
        /// <summary>
        /// The checks are independent equality tests that return on the first match, so their order
        /// can change without changing any result.
        /// </summary>
        protected override int Convert(DocumentPaymentStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == DocumentPaymentStatus.Paid)
                return Resource.Drawable.green_arrow;

            if (value == DocumentPaymentStatus.PartimentPaid)
                return Resource.Drawable.brown_arrow;

            if (value == DocumentPaymentStatus.Unpaid)
                return Resource.Drawable.red_arrow;

            return 0;
        }
    }
}
