/*
 * Finds the name of a payment type from the session's payment types, either by Guid or by a
 * general code passed as the parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using MvvmCross.Converters;
using Pohoda.Core.DataModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class PaymentTypeNameValueConverter : MvxValueConverter<Guid?, string>
    {
        protected override string Convert(Guid? value, Type targetType, object parameterObject, CultureInfo culture)
        {
            PaymentType paymentType = null;

            // Guid lookup is used only when the session is not in legacy payment-type mode and a
            // Guid is present.
            if (!App.Session.IsUsingLegacyPaymentTypes && !value.IsNullOrEmpty())
            {
                paymentType = GetPaymentTypeByGuid(value);
            }
            else if (parameterObject is string code)
            {
                // The code lookup also runs in non-legacy mode when the Guid is missing, provided
                // the parameter is a string.
                paymentType = GetPaymentTypeByCode(code);
            }

            // An unmatched lookup, or a non-string parameter, gives an empty string.
            return paymentType?.Name ?? string.Empty;
        }

        private static PaymentType GetPaymentTypeByGuid(Guid? paymentTypeId)
        {
            // The first match wins if several entries share a Guid.
            return App.Session.PaymentTypes.FirstOrDefault(pt => pt.Guid == paymentTypeId);
        }

        private static PaymentType GetPaymentTypeByCode(string code)
        {
            return App.Session.PaymentTypes.FirstOrDefault(pt => pt.GeneralPaymentTypeCode == code);
        }
    }
}
