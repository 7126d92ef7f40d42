/*
 * Means-of-payment report base, adding currency code, currency shortcut and print rows to
 * ReportBase under a fixed localized name.
 */
using System.Collections.Generic;
using System.Globalization;
using Velsara.Common.Interfaces;
using Velsara.Common.Resources;

namespace Velsara.Common.Models.Reports
{
	public abstract class MeansOfPaymentReportBase : ReportBase
	{
		protected MeansOfPaymentReportBase(IReportHeaderData reportHeaderData, CultureInfo cultureInfo)
			: base(reportHeaderData, cultureInfo) { }

		public override string ReportName
		{
			get => Strings.MeansOfPayment;
			// Assignments are ignored, and ReportTypeName below is empty.
			set { }
		}

		protected override string ReportTypeName => string.Empty;

		public string CurrencyCode { get; set; }
		public string CurrencyShortcut { get; set; }
		public List<MeanOfPaymentPrintData> MeanOfPaymentPrintDataList { get; set; }
	}
}
