using System.Collections.Generic;
using Velsara.Common.Models;

namespace Velsara.Print.Managers
{
	/// <summary>
	/// Base manager for common printing.
	/// </summary>
	public abstract class CommonPrintManagerBase<TDataContainer> : BasePrintManager<TDataContainer>
		where TDataContainer : ReportBase
	{
		#region Methods

		/// <summary>
		/// Gets the print data for report name and cash box name.
		/// </summary>
		/// <param name="dataContainer">Report data container.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetSectionReportNameAndKasaName(TDataContainer dataContainer)
		{
			var data = new List<byte>();
			data.AddRange(Printer.LineFeed);

			data.AddRange(Printer.BoldOn);

			// Cash box name
			var cashBoxName =
				GetLocalizedString("PrintCashBox") +
				Printer.BlankSpace(1, ' ') +
				dataContainer.CashBoxName ??
				string.Empty;

			// If cash box name is too long, first row will be only ReportName, second row cashbox name
			if (Printer.NumberOfCharsPrintedOnRow - dataContainer.ReportName.Length - 1 - cashBoxName.Length < 0)
			{
				data.AddRange(Printer.GetBytes(dataContainer.ReportName));
				data.AddRange(Printer.BoldOff);
				if (dataContainer.IsCashBoxNameVisible)
				{
					data.AddRange(Printer.LineFeed);
					data.AddRange(Printer.LineFeed);

					var blanks = Printer.NumberOfCharsPrintedOnRow - cashBoxName.Length;
					data.AddRange(Printer.GetBytes(Printer.BlankSpace(blanks, ' ')));
					data.AddRange(Printer.GetBytes(cashBoxName));
				}
			}
			else
			{
				// Right-aligns the cash box name on the same row as the report name.
				var blanks = Printer.NumberOfCharsPrintedOnRow - cashBoxName.Length - dataContainer.ReportName.Length;
				data.AddRange(Printer.GetBytes(dataContainer.ReportName));
				data.AddRange(Printer.BoldOff);
				if (dataContainer.IsCashBoxNameVisible)
				{
					data.AddRange(Printer.GetBytes(Printer.BlankSpace(blanks, ' ')));
					data.AddRange(Printer.GetBytes(cashBoxName));
				}
			}

			data.AddRange(Printer.LineFeed);
			data.AddRange(Printer.LineFeed);
			return data;
		}

		/// <summary>
		/// Gets the print data for company info.
		/// </summary>
		/// <param name="dataContainer">Report data container.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetSectionCompanyInfo(TDataContainer dataContainer)
		{
			var data = new List<byte>();

			if (!string.IsNullOrEmpty(dataContainer.CompanyName))
			{
				data.AddRange(Printer.FormatLongString(dataContainer.CompanyName));
				data.AddRange(Printer.LineFeed);
			}
			if (!string.IsNullOrEmpty(dataContainer.IdentificationNumber))
			{
				data.AddRange(Printer.FormatLongString(GetLocalizedString("PrintIdentificationNumber") + Printer.BlankSpace(1, ' ') + dataContainer.IdentificationNumber));
				data.AddRange(Printer.LineFeed);
			}
			if (!string.IsNullOrEmpty(dataContainer.BusinessPremises))
			{
				data.AddRange(Printer.FormatLongString(dataContainer.BusinessPremises));
				data.AddRange(Printer.LineFeed);
			}
			if (!string.IsNullOrEmpty(dataContainer.StreetWithNumber))
			{
				data.AddRange(Printer.FormatLongString(dataContainer.StreetWithNumber));
				data.AddRange(Printer.LineFeed);
			}
			if (!string.IsNullOrEmpty(dataContainer.City))
			{
				data.AddRange(Printer.FormatLongString(dataContainer.City));
				data.AddRange(Printer.LineFeed);
			}

			data.AddRange(Printer.GetBytes(Printer.PrintLine()));
			data.AddRange(Printer.LineFeed);
			return data;
		}

		/// <summary>
		/// Gets the print data for print time and common footer.
		/// </summary>
		/// <param name="dataContainer">Report data container.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetSectionPrintTimeAndCommonFooter(TDataContainer dataContainer)
		{
			var data = new List<byte>();

			data.AddRange(
				Printer.FormatLongString(
					GetLocalizedString("PrintTime") +
					Printer.BlankSpace(1, ' ') +
					dataContainer.CreationTime.ToString("dd.MM.yyyy HH:mm:ss")));
			data.AddRange(Printer.LineFeed);
			data.AddRange(Printer.LineFeed);

			// Extra blank lines so the last text clears the cutter or tear bar before any cut.
			for (int i = 0; i < Printer.NumberOfAppendedLines; i++)
			{
				data.AddRange(Printer.LineFeed);
			}
			if (Printer.IsPaperCut)
			{
				data.AddRange(Printer.CutPaper);
			}

			return data;
		}

		/// <summary>
		/// Gets the print data for print time.
		/// </summary>
		/// <param name="dataContainer">Document data container.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetSectionPrintTime(TDataContainer dataContainer)
		{
			var data = new List<byte>();

			data.AddRange(
				Printer.FormatLongString(
					GetLocalizedString("PrintTime") +
					Printer.BlankSpace(1, ' ') +
					dataContainer.CreationTime.ToString("dd.MM.yyyy HH:mm:ss")));
			data.AddRange(Printer.LineFeed);
			data.AddRange(Printer.LineFeed);

			return data;
		}

		/// <summary>
		/// Gets the formatted row with two column.
		/// </summary>
		/// <param name="firstColumnText">Text of first column.</param>
		/// <param name="secondColumnText">Text of second column.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetRowWithTwoColumn(string firstColumnText, string secondColumnText)
		{
			var data = new List<byte>();
			data.AddRange(Printer.GetBytes(firstColumnText));
			// On overflow the second column starts on a new line, unpadded.
			if (firstColumnText.Length + secondColumnText.Length + 1 > Printer.NumberOfCharsPrintedOnRow)
			{
				data.AddRange(Printer.LineFeed);
			}
			else
			{
				var numberOfBlankSpace = Printer.NumberOfCharsPrintedOnRow - firstColumnText.Length - secondColumnText.Length;
				data.AddRange(Printer.GetBytes(Printer.BlankSpace(numberOfBlankSpace, ' ')));
			}

			data.AddRange(Printer.GetBytes(secondColumnText));
			return data;
		}

		/// <summary>
		/// Gets the formatted row with three column.
		/// </summary>
		/// <param name="firstColumnText">Text of first column.</param>
		/// <param name="secondColumnText">Text of second column.</param>
		/// <param name="thirdColumnText">Text of third column.</param>
		/// <param name="firstColumnMaxLength">First column max. length.</param>
		/// <param name="secondColumnMaxLength">Second column max. length.</param>
		/// <param name="thirdColumnMaxLength">Third column max. length.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetRowWithThreeColumn(
			string firstColumnText,
			string secondColumnText,
			string thirdColumnText,
			int firstColumnMaxLength,
			int secondColumnMaxLength,
			int thirdColumnMaxLength)
		{
			var data = new List<byte>();

			var blankSpace = Printer.NumberOfCharsPrintedOnRow - firstColumnMaxLength - secondColumnMaxLength - thirdColumnMaxLength;
			// Odd leftover space goes after the first column, e.g. 5 spare gives 3 then 2.
			var blankSpaceAfterFirstColumn = (blankSpace / 2) + (blankSpace % 2);
			var blankSpaceAfterSecondColumn = blankSpace / 2;

			data.AddRange(GetBlockText(firstColumnText, firstColumnMaxLength));
			data.AddRange(Printer.GetBytes(Printer.BlankSpace(blankSpaceAfterFirstColumn, ' ')));

			data.AddRange(GetBlockText(secondColumnText, secondColumnMaxLength));
			data.AddRange(Printer.GetBytes(Printer.BlankSpace(blankSpaceAfterSecondColumn, ' ')));

			data.AddRange(GetBlockText(thirdColumnText, thirdColumnMaxLength));

			return data;
		}

		/// <summary>
		/// Gets the block text with blank spaces.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="blockLength">Block length.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetBlockText(string text, int blockLength)
		{
			var data = new List<byte>();
			// Right-aligns within the block; text longer than the block is printed whole and
			// pushes later columns.
			if (text.Length < blockLength)
			{
				data.AddRange(Printer.GetBytes(Printer.BlankSpace(blockLength - text.Length, ' ')));
			}

			data.AddRange(Printer.GetBytes(text));
			return data;
		}

		/// <summary>
		/// Gets the multiline text.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>List of bytes.</returns>
		protected IEnumerable<byte> GetMultilineText(string text)
		{
			var data = new List<byte>();
			// Example: 90 chars on a 42-char row gives two full lines and a 6-char remainder line;
			// empty text prints nothing.
			int linesNumber = text.Length / Printer.NumberOfCharsPrintedOnRow;

			for (int i = 0; i < linesNumber; i++)
			{
				string line = text.Substring(i * Printer.NumberOfCharsPrintedOnRow, Printer.NumberOfCharsPrintedOnRow);
				data.AddRange(Printer.GetBytes(line));
				data.AddRange(Printer.LineFeed);
			}

			if (text.Length > linesNumber * Printer.NumberOfCharsPrintedOnRow)
			{
				string line = text.Substring(linesNumber * Printer.NumberOfCharsPrintedOnRow, text.Length - (linesNumber * Printer.NumberOfCharsPrintedOnRow));
				data.AddRange(Printer.GetBytes(line));
				data.AddRange(Printer.LineFeed);
			}

			return data;
		}

		#endregion
	}
}
