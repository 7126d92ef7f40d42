/*
 * Builds a validity-range label from a start date, which is the bound value, and an end date,
 * which is the binding parameter. Both dates are printed as dd.MM.yyyy into the
 * ItemListSellingPriceValidDateFromTo pattern. A missing date leaves its slot blank, and only when
 * both are missing is the whole label empty. Any exception is logged and also yields an empty
 * string.
 */
using MvvmCross.Converters;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Velsara.Common.Extensions;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Date from to value converter
    /// </summary>
    public class DateFromToValueConverter : MvxValueConverter<DateTime?, string>
    {
        protected override string Convert(DateTime? dateTimeFrom, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;
            try
            {
                // A parameter that is not a DateTime gives null here and is treated as having no
                // end date.
                DateTime? dateTimeTo = parameter as DateTime?;
                var from = dateTimeFrom.HasValue ? dateTimeFrom.Value.ToString("dd.MM.yyyy") : string.Empty;
                var to = dateTimeTo.HasValue ? dateTimeTo.Value.ToString("dd.MM.yyyy") : string.Empty;
                return from == string.Empty && to == string.Empty ? string.Empty : string.Format(SharedStrings.ItemListSellingPriceValidDateFromTo, from, to);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, @"catch_DateFromToValueConverter_Convert"));
            }
            return result;
        }
    }
}
