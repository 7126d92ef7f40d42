/*
 * Builds the printer byte stream for a cash and valuables status report. The base-class sections
 * come first: report name, company info and the register opening and closing times. Then come a
 * four-column table of payment method, quantity, foreign currency quantity and total amount, a
 * bold cash balance row, and the print-time footer with an optional paper cut. Column widths come
 * from the longest values in the report and are fitted to the printer row width. When the payment
 * method column cannot keep at least seven characters, each data row switches to a two-line layout
 * with the name on its own line. GetHeaderRow stores the widths and the layout choice in instance
 * fields that the data-row methods read, so it must run before GetDataRows for the same report.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Common.Models.Reports;

namespace Velsara.Print.Managers
{
	/// <summary>
	/// Manager for print cash and valuables status report.
	/// </summary>
	public class CashAndValuablesStatusPrintManager : CashAndValuablesStatusPrintManagerBase<CashAndValuablesStatusReportBase>
	{
		const int MinPaymentMethodName = 7;

		/// <summary>
		/// Column widths in the order payment method, quantity, foreign currency quantity, total
		/// amount; filled by GetHeaderRow and read by every row formatter below.
		/// </summary>
		List<int> dataMaxLengthList;
		/// <summary>
		/// Set by GetHeaderRow when the payment method column could not be shrunk enough; data rows
		/// then print the name alone and the numbers on the following line.
		/// </summary>
		bool isTwoRowsDesign;

		#region Methods

		/// <summary>
		/// Gets printable data.
		/// </summary>
		/// <param name="cashAndValuablesStatusReport">Cash and valuables status report.</param>
		/// <returns>List of bytes.</returns>
		public override IEnumerable<byte> GetPrintableData(CashAndValuablesStatusReportBase cashAndValuablesStatusReport)
		{
			List<byte> printableData = new List<byte>();
			printableData.AddRange(GetSectionCashAndValuablesStatus(cashAndValuablesStatusReport));

			// The header row must precede the data rows because it computes dataMaxLengthList and
			// isTwoRowsDesign, which GetDataRow and the formatters index into.
			printableData.AddRange(GetHeaderRow(cashAndValuablesStatusReport));
			printableData.AddRange(GetDataRows(cashAndValuablesStatusReport));
			printableData.AddRange(GetCashBalanceRow(cashAndValuablesStatusReport));

			printableData.AddRange(GetSectionPrintTimeAndCommonFooter(cashAndValuablesStatusReport));
			return printableData;
		}

		IEnumerable<byte> GetHeaderRow(CashAndValuablesStatusReportBase cashAndValuablesStatusReport)
		{
			List<byte> data = new List<byte>();

			string paymentMethod = GetLocalizedString("PaymentMethod");
			string totalPrice = string.Format(GetLocalizedString("TotalInCurrency"), cashAndValuablesStatusReport.HomeCurrencySymbol);
			string ticket = GetLocalizedString("TicketShort");
			string foreignCurrency = GetLocalizedString("ForeignCurrencyShort");

			dataMaxLengthList = ComputeColumnsMaxLength(cashAndValuablesStatusReport);
			// The 3 counts one separating space between each pair of the four columns. Example:
			// widths 20, 5, 5, 10 give 43; on a 42-character row the overflow is 1 and column 0
			// shrinks to 19.
			int sumOfLength = dataMaxLengthList.Sum() + 3;
			if (sumOfLength > Printer.NumberOfCharsPrintedOnRow)
			{
				// Only the payment method column absorbs the overflow. If that would leave it
				// under 7 characters (width 9 with overflow 3 gives 6), the two-row layout is
				// chosen and the column falls back to the header label length plus one.
				if (dataMaxLengthList[0] - (sumOfLength - Printer.NumberOfCharsPrintedOnRow) < 7)
				{
					isTwoRowsDesign = true;
					dataMaxLengthList[0] = paymentMethod.Length + 1;
				}
				else
				{
					dataMaxLengthList[0] -= sumOfLength - Printer.NumberOfCharsPrintedOnRow;
				}
			}

			// Labels follow the same argument order as the data values, so the quantity label
			// (ticket) lands in the quantity column.
			data.AddRange(GetFormattedRow(paymentMethod, foreignCurrency, totalPrice, ticket));
			data.AddRange(Printer.GetBytes(Printer.PrintLine()));
			data.AddRange(Printer.LineFeed);

			return data;
		}

		IEnumerable<byte> GetDataRows(CashAndValuablesStatusReportBase cashAndValuablesStatusReport)
		{
			List<byte> data = new List<byte>();

			foreach (var cashAndValuablesStatusPrintData in cashAndValuablesStatusReport.CashAndValuablesStatusPrintDataList)
			{
				data.AddRange(GetDataRow(cashAndValuablesStatusPrintData));
			}

			data.AddRange(Printer.GetBytes(Printer.PrintLine()));
			data.AddRange(Printer.LineFeed);

			return data;
		}

		IEnumerable<byte> GetDataRow(CashAndValuablesStatusPrintData cashAndValuablesStatusPrintData)
		{
			List<byte> data = new List<byte>();

			string quantity = cashAndValuablesStatusPrintData.Quantity.ToCzStringOrEmptyString();
			string foreignCurrencyQuantity = cashAndValuablesStatusPrintData.ForeignCurrencyQuantity.ToCzStringOrEmptyString();
			string totalAmount = cashAndValuablesStatusPrintData.TotalAmount.ToCzStringOrEmptyString();
			string paymentMethodName = cashAndValuablesStatusPrintData.PaymentMethodName;
			string paymentMethodNameSuffix = System.Convert.ToInt32(cashAndValuablesStatusPrintData.PaymentMethodNameSuffix).ToString();
			// A suffix of 0 is not printed; any other value is appended after a space.
			string fullPaymentMethodName = cashAndValuablesStatusPrintData.PaymentMethodNameSuffix == 0 ? paymentMethodName : paymentMethodName + " " + paymentMethodNameSuffix;
			if (fullPaymentMethodName.Length > dataMaxLengthList[0] && !isTwoRowsDesign)
			{
				// Only the base name is trimmed, so the suffix stays whole. Example: "Credit card"
				// plus " 2" is 13 characters; with width 10, dif is 3, giving "Credit c 2".
				int dif = fullPaymentMethodName.Length - dataMaxLengthList[0];
				paymentMethodName = paymentMethodName.Substring(0, paymentMethodName.Length - dif);
				fullPaymentMethodName = cashAndValuablesStatusPrintData.PaymentMethodNameSuffix == 0 ? paymentMethodName : paymentMethodName + " " + paymentMethodNameSuffix;
			}

			// In the two-row layout no truncation is applied; the full name takes its own line and
			// the numeric columns follow on the next.
			if (isTwoRowsDesign)
			{
				data.AddRange(Printer.GetBytes(fullPaymentMethodName));
				data.AddRange(Printer.LineFeed);

				data.AddRange(GetFormattedRowWithoutPayment(foreignCurrencyQuantity, totalAmount, quantity));
			}
			else
			{
				data.AddRange(GetFormattedRow(fullPaymentMethodName, foreignCurrencyQuantity, totalAmount, quantity));
			}

			return data;
		}

		IEnumerable<byte> GetCashBalanceRow(CashAndValuablesStatusReportBase cashAndValuablesStatusReport)
		{
			List<byte> data = new List<byte>();

			data.AddRange(Printer.BoldOn);
			string cashBalance = GetLocalizedString("CashBalance");
			// GetRowWithTwoColumn right-aligns the balance, or moves it to a new line when label
			// and amount do not fit together.
			data.AddRange(GetRowWithTwoColumn(cashBalance, cashAndValuablesStatusReport.CashRegisterBalance.ToCzString()));
			data.AddRange(Printer.BoldOff);

			data.AddRange(GetEmptyLinesData(4));

			data.AddRange(Printer.GetBytes(Printer.PrintLine()));
			data.AddRange(Printer.LineFeed);

			return data;
		}

		IEnumerable<byte> GetFormattedRow(string paymentMethod, string foreignCurrency, string totalPrice, string ticket)
		{
			List<byte> data = new List<byte>();

			// Columns end at fixed positions: quantity (ticket) ends at w0+w1, foreign currency at
			// w0+w1+w2+1 and the total at the row width. Example: widths 19, 5, 5, 10 on a
			// 42-character row give ends at 24, 30 and 42.
			var numOfBlanksBeforeTicket = dataMaxLengthList[0] + 1 + dataMaxLengthList[1] - (paymentMethod.Length + 1 + ticket.Length);
			// Despite its name this is a position (the end of the foreign currency column plus
			// one), not a count; the next line subtracts what is already printed to get the gap.
			var numOfBlanksBeforeForeignCurrency = dataMaxLengthList[0] + 1 + dataMaxLengthList[1] + 1 + dataMaxLengthList[2];
			var numOfBlanksBeforeTotalPrice = numOfBlanksBeforeForeignCurrency - (paymentMethod.Length + numOfBlanksBeforeTicket + ticket.Length + 1 + foreignCurrency.Length);
			var numOfBlanksAfterForeignCurrency = Printer.NumberOfCharsPrintedOnRow - (numOfBlanksBeforeForeignCurrency + totalPrice.Length) + 1;

			data.AddRange(Printer.GetBytes(paymentMethod));
			data.AddRange(Printer.GetBytes(Printer.BlankSpace(numOfBlanksBeforeTicket, ' ')));
			data.AddRange(Printer.GetBytes(ticket));
			data.AddRange(Printer.GetBytes(Printer.BlankSpace(numOfBlanksBeforeTotalPrice, ' ')));
			data.AddRange(Printer.GetBytes(foreignCurrency));

			// A negative gap means the total cannot follow the foreign currency value on this row,
			// so it is printed on a new line, right-aligned.
			if (numOfBlanksAfterForeignCurrency < 0)
			{
				data.AddRange(Printer.LineFeed);
				data.AddRange(Printer.GetBytes(Printer.BlankSpace(Printer.NumberOfCharsPrintedOnRow - totalPrice.Length, ' ')));
				data.AddRange(Printer.GetBytes(totalPrice));
			}
			else
			{
				data.AddRange(Printer.GetBytes(Printer.BlankSpace(numOfBlanksAfterForeignCurrency, ' ')));
				data.AddRange(Printer.GetBytes(totalPrice));
			}

			data.AddRange(Printer.LineFeed);

			return data;
		}

		IEnumerable<byte> GetFormattedRowWithoutPayment(string foreignCurrency, string totalPrice, string ticket)
		{
			List<byte> data = new List<byte>();

			// Same column end positions as GetFormattedRow, but with no name printed the quantity
			// is padded from the start of the row.
			var numOfBlanksBeforeTicket = dataMaxLengthList[0] + 1 + dataMaxLengthList[1] - ticket.Length - 1;
			var numOfBlanksBeforeForeignCurrency = dataMaxLengthList[0] + 1 + dataMaxLengthList[1] + 1 + dataMaxLengthList[2];
			var numOfBlanksBeforeTotalPrice = numOfBlanksBeforeForeignCurrency - (numOfBlanksBeforeTicket + ticket.Length + 1 + foreignCurrency.Length);
			var numOfBlanksAfterForeignCurrency = Printer.NumberOfCharsPrintedOnRow - (numOfBlanksBeforeForeignCurrency + totalPrice.Length) + 1;

			data.AddRange(Printer.GetBytes(Printer.BlankSpace(numOfBlanksBeforeTicket, ' ')));
			data.AddRange(Printer.GetBytes(ticket));
			data.AddRange(Printer.GetBytes(Printer.BlankSpace(numOfBlanksBeforeTotalPrice, ' ')));
			data.AddRange(Printer.GetBytes(foreignCurrency));
			data.AddRange(Printer.GetBytes(Printer.BlankSpace(numOfBlanksAfterForeignCurrency, ' ')));

			// Uses the widths after GetHeaderRow reset column 0; if they still exceed the row, the
			// total gets its own right-aligned line.
			if (dataMaxLengthList.Sum() + 3 > Printer.NumberOfCharsPrintedOnRow)
			{
				data.AddRange(Printer.LineFeed);
				data.AddRange(Printer.GetBytes(Printer.BlankSpace(Printer.NumberOfCharsPrintedOnRow - totalPrice.Length, ' ')));
				data.AddRange(Printer.GetBytes(totalPrice));
			}
			else
			{
				data.AddRange(Printer.GetBytes(totalPrice));
			}

			data.AddRange(Printer.LineFeed);

			return data;
		}

		/// <summary>
		/// <para>Computes and returns maximum length for each column.</para>
		/// <para>List on 0 index is paymentMethodMaxLength.</para>
		/// <para>List on 1 index is quantityMaxLength.</para>
		/// <para>List on 2 index is foreignCurrencyQuantityMaxLength.</para>
		/// <para>List on 3 index is totalAmountMaxLength.</para>
		/// </summary>
		/// <param name="cashAndValuablesStatusReport">Cash and valuables status report.</param>
		/// <returns>List of max. length.</returns>
		protected List<int> ComputeColumnsMaxLength(CashAndValuablesStatusReportBase cashAndValuablesStatusReport)
		{
			List<int> maxColumnsLength = new List<int>();
			// The starting values act as minimum widths, so an empty list yields 6, 5, 5 and 10.
			int paymentMethodMaxLength = 6;
			int quantityMaxLength = 5;
			int foreignCurrencyQuantityMaxLength = 5;
			int totalAmountMaxLength = 10;

			foreach (var cashAndValuablesStatusPrintData in cashAndValuablesStatusReport.CashAndValuablesStatusPrintDataList)
			{
				var paymentMethodName = cashAndValuablesStatusPrintData.PaymentMethodName;
				var paymentMethodNameSuffix = System.Convert.ToInt32(cashAndValuablesStatusPrintData.PaymentMethodNameSuffix).ToString();

				// Unlike GetDataRow, the suffix is always counted here, even when it is 0 and not
				// printed, so this width can be two characters wider than the printed name.
				var fullPaymentMethodName = paymentMethodName + " " + paymentMethodNameSuffix;
				var quantity = cashAndValuablesStatusPrintData.Quantity.ToString();
				var foreignCurrencyQuantity = cashAndValuablesStatusPrintData.ForeignCurrencyQuantity.ToCzString();
				var totalAmount = cashAndValuablesStatusPrintData.TotalAmount.ToCzString();

				if (fullPaymentMethodName.Length > paymentMethodMaxLength)
				{
					paymentMethodMaxLength = fullPaymentMethodName.Length;
				}

				if (quantity.Length > quantityMaxLength)
				{
					quantityMaxLength = quantity.Length;
				}

				if (foreignCurrencyQuantity.Length > foreignCurrencyQuantityMaxLength)
				{
					foreignCurrencyQuantityMaxLength = foreignCurrencyQuantity.Length;
				}

				if (totalAmount.Length > totalAmountMaxLength)
				{
					totalAmountMaxLength = totalAmount.Length;
				}
			}

			maxColumnsLength.Add(paymentMethodMaxLength);
			maxColumnsLength.Add(quantityMaxLength);
			maxColumnsLength.Add(foreignCurrencyQuantityMaxLength);
			maxColumnsLength.Add(totalAmountMaxLength);

			return maxColumnsLength;
		}

		#endregion
	}
}
