/*
 * Encodes a decimal amount as a digit string with no separator and an implied two-digit fraction,
 * and decodes the same form from responses.
 */
using System;
using System.Globalization;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.Amount1Fid)]
    class Amount1Field : DefinedDataField
    {
        internal decimal TotalAmount { get; set; }

        /// <summary>
        /// Rounds to two decimals and then drops the point, so 12.5 becomes "12.50" and then
        /// "1250". The empty group separator keeps 1234.5 as "123450" instead of inserting commas.
        /// </summary>
        internal void SetRequestValue(decimal totalAmount)
        {
            TotalAmount = totalAmount;
            var separator = ".";

            var nfi = new NumberFormatInfo
            {
                NumberDecimalDigits = 2,
                NumberGroupSeparator = string.Empty,
                NumberDecimalSeparator = separator
            };

            var strFormat = string.Format(nfi, "{0:N}", TotalAmount);
            strFormat = strFormat.Replace(separator, string.Empty);

            SetFieldData(strFormat);
        }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);

            // Puts the point back before the last two characters, so "1250" parses as 12.50.
            // FieldData needs at least two characters, and if parsing fails TotalAmount keeps its
            // previous value.
            var ok = decimal.TryParse(FieldData.Substring(0, FieldData.Length - 2) + "." + FieldData.Substring(FieldData.Length - 2, 2), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out var totalAmount);

            if (ok)
            {
                TotalAmount = totalAmount;
            }
        }
    }
}
