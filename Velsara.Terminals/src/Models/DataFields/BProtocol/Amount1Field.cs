/*
 * Amount field "B" that writes a decimal as digits with two implied decimal places and reads such
 * digits back into TotalAmount.
 */
using System.Globalization;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("B")]
	internal class Amount1Field : DefinedDataField
	{
		internal decimal TotalAmount { get; set; }

		internal void SetRequestValue(decimal totalAmount)
		{
			TotalAmount = totalAmount;

			const string DigitGroupSeparator = ".";
			// Formats with two decimals, no grouping and "." as the decimal mark, then strips the
			// mark: 12.5 becomes "12.50" and then "1250".
			string amountAsString = string.Format(
				new NumberFormatInfo
				{
					NumberDecimalDigits = 2,
					NumberGroupSeparator = string.Empty,
					NumberDecimalSeparator = DigitGroupSeparator
				},
				"{0:N}",
				TotalAmount);
			amountAsString = amountAsString.Replace(DigitGroupSeparator, string.Empty);

			SetFieldData(amountAsString);
		}

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);
			// Puts the point back before the last two characters, so "1250" parses as 12.50; if
			// parsing fails, TotalAmount keeps its previous value.
			if (decimal.TryParse(
				FieldData.Substring(0, FieldData.Length - 2) + "." +
				FieldData.Substring(FieldData.Length - 2, 2),
				NumberStyles.AllowDecimalPoint,
				CultureInfo.InvariantCulture.NumberFormat,
				out decimal result))
			{
				TotalAmount = result;
			}
		}
	}
}
