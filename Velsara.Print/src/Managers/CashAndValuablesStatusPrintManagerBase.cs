using System.Collections.Generic;
using Velsara.Common.Models.Reports;
using Velsara.Print.Resources;

namespace Velsara.Print.Managers
{
	/// <summary>
	/// Manager for print cash and valuables status report.
	/// </summary>
	/// <typeparam name="TDataContainer">Type of data container.</typeparam>
	public abstract class CashAndValuablesStatusPrintManagerBase<TDataContainer> : CommonPrintManagerBase<TDataContainer>
		where TDataContainer : CashAndValuablesStatusBaseReportBase
	{
		#region Methods

		/// <summary>
		/// Gets the print data for report name and company info.
		/// </summary>
		/// <param name="dataContainer">Report data container.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetSectionCashAndValuablesStatus(TDataContainer dataContainer)
		{
			List<byte> sectionData = new List<byte>();

			// Printer init and character set must come first so later text prints with the right
			// encoding.
			sectionData.AddRange(Printer.PrinterInit);
			sectionData.AddRange(Printer.CharSet);

			sectionData.AddRange(GetSectionReportNameAndKasaName(dataContainer));
			sectionData.AddRange(GetSectionCompanyInfo(dataContainer));
			sectionData.AddRange(GetSectionOpeningAndClosingCashRegister(dataContainer));

			return sectionData;
		}

		/// <summary>
		/// Gets the print data for opening and closing cash register.
		/// </summary>
		/// <param name="dataContainer">Report data container.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetSectionOpeningAndClosingCashRegister(TDataContainer dataContainer)
		{
			List<byte> sectionData = new List<byte>();

			sectionData.AddRange(Printer.FormatLongString(GetLocalizedString("CashRegisterOpenedAt")));
			sectionData.AddRange(Printer.LineFeed);

			// Leading blank indents the timestamp under its label.
			var endOfPeriodData = $" {dataContainer.StartOfPeriodForDeadline.ToShortDateString()} {dataContainer.StartOfPeriodForDeadline.ToShortTimeString()}";
			sectionData.AddRange(Printer.FormatLongString(endOfPeriodData));
			sectionData.AddRange(Printer.LineFeed);
			sectionData.AddRange(Printer.LineFeed);

			sectionData.AddRange(Printer.FormatLongString(GetLocalizedString("CashRegisterClosedAt")));
			sectionData.AddRange(Printer.LineFeed);
			// An open till has no end time, so only the label is printed.
			if (dataContainer.EndOfPeriodForDeadline.HasValue)
			{
				var endOfPeriodForDeadline = $" {dataContainer.EndOfPeriodForDeadline.Value.ToShortDateString()} {dataContainer.EndOfPeriodForDeadline.Value.ToShortTimeString()}";
				sectionData.AddRange(Printer.FormatLongString(endOfPeriodForDeadline));
				sectionData.AddRange(Printer.LineFeed);
			}

			sectionData.AddRange(Printer.GetBytes(Printer.PrintLine()));
			sectionData.AddRange(Printer.LineFeed);

			return sectionData;
		}

		#endregion
	}
}
