using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
	/// <summary>
	/// Manager for print cash transaction.
	/// </summary>
	public class CashTransactionPrintManager : AccountableDocumentPrintManager<PrintableCashTransaction>
	{
		#region Constructors

		/// <summary>
		/// Constructs cash transaction print manager object.
		/// </summary>
		/// <param name="dataGenerator">Printable table print data generator.</param>
		public CashTransactionPrintManager(PrintableTablePrintDataGenerator dataGenerator)
			: base(dataGenerator)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the print data of date and tax for cash transaction.
		/// </summary>
		/// <param name="document">Printable cash transaction.</param>
		/// <returns>List of bytes.</returns>
		protected override IEnumerable<byte> GetDateTaxData(PrintableCashTransaction document)
		{
			var data = new List<byte>();

			// Tax date is printed only for VAT payer versions and never for transactions with
			// liquidation.
			if (!IsVatPayerPrintVersion(document) || document.IsCashTransactionWithLiquidation)
			{
				return data;
			}

			data.AddRange(Printer.GetBytes(GetLocalizedString("PrintVatDate") + Printer.BlankSpace(1, ' ') + ConvertDateAsPrintableString(document.DateTax)));
			data.AddRange(Printer.LineFeed);

			return data;
		}

		/// <summary>
		/// Gets the data of issued by user expanded data for cash transaction.
		/// </summary>
		/// <param name="document">Printable cash transaction.</param>
		/// <returns>List of bytes.</returns>
		protected override IEnumerable<byte> GetIssuedByUserExpandedData(PrintableCashTransaction document)
		{
			// Cash transactions print no expanded issued-by block.
			return Enumerable.Empty<byte>();
		}

		/// <summary>
		/// Gets the payment method type short version data for cash transaction.
		/// </summary>
		/// <param name="document">Printable cash transaction.</param>
		/// <returns>List of bytes.</returns>
		protected override IEnumerable<byte> GetPaymentMethodShortVersionData(PrintableCashTransaction document)
		{
			return GetPaymentMethodShortVersionDataLine(document);
		}

		/// <summary>
		/// <para>Gets the document name for printing.</para>
		/// <para>Supports document name for cash transaction as handover from cash.</para>
		/// </summary>
		/// <param name="document">Printable cash transaction.</param>
		/// <returns>Name of cash transaction.</returns>
		protected override string GetDocumentName(PrintableCashTransaction document)
		{
			if (document.IsCashTransactionWithLiquidation)
			{
				return GetLocalizedString("CashTransactionNumber");
			}

			// A non-VAT payer whose items all have VAT rate None gets the cash transaction title;
			// otherwise the tax document title.
			if (!document.Company.IsVatPayer)
			{
				// The IsVatPayer test here is always false inside this branch, so only the item
				// check decides.
				if (document.Company.IsVatPayer || !document.Items.Any(i => i.VatRate.NotIn(VatRateTypeEnum.None)))
				{
					return GetLocalizedString("CashTransactionNumber");
				}
			}

			return GetLocalizedString("PrintTaxDocumentNumber");
		}

		#endregion
	}
}
