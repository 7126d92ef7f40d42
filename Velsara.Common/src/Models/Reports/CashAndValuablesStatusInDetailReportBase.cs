/*
 * Detailed cash and valuables report with a fixed localized name and an empty type name, holding
 * per-method print rows, the home currency symbol and a responsible person.
 */
using System.Collections.Generic;
using System.Globalization;
using Velsara.Common.Interfaces;
using Velsara.Common.Resources;

namespace Velsara.Common.Models.Reports
{
	public abstract class CashAndValuablesStatusInDetailReportBase : CashAndValuablesStatusBaseReportBase
	{
		protected CashAndValuablesStatusInDetailReportBase(IReportHeaderData reportHeaderData, CultureInfo cultureInfo)
			: base(reportHeaderData, cultureInfo) { }

		public override string ReportName
		{
			get => Strings.CashAndValuablesStatusInDetail;
			// Assignments are ignored, so ReportName always returns the localized resource string.
			set { }
		}

		protected override string ReportTypeName => string.Empty;

		public List<CashAndValuablesStatusInDetailPrintData> CashAndValuablesStatusInDetailPrintDataList { get; set; }
		public string HomeCurrencySymbol { get; set; }
		public string ResponsiblePerson { get; set; }
	}
}
