/*
 * Cash and valuables report with a fixed localized name and an empty type name, holding print
 * rows, the cash register balance and the home currency symbol.
 */
using System.Collections.Generic;
using System.Globalization;
using Velsara.Common.Interfaces;
using Velsara.Common.Resources;

namespace Velsara.Common.Models.Reports
{
	public abstract class CashAndValuablesStatusReportBase : CashAndValuablesStatusBaseReportBase
	{
		/// <summary>
		/// Length limit for payment method names, declared here for subclasses and not used in this
		/// class.
		/// </summary>
		protected const int PaymentMethodNameMaxLength = 25;

		protected CashAndValuablesStatusReportBase(IReportHeaderData reportHeaderData, CultureInfo cultureInfo)
			: base(reportHeaderData, cultureInfo) { }

		public override string ReportName
		{
			get => Strings.CashAndValuablesStatus;
			// Assignments are ignored, so the name stays the localized resource string.
			set { }
		}

		protected override string ReportTypeName => string.Empty;
		public List<CashAndValuablesStatusPrintData> CashAndValuablesStatusPrintDataList { get; set; }
		public decimal CashRegisterBalance { get; set; }
		public string HomeCurrencySymbol { get; set; }
	}
}
