using System.Collections.Generic;

using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
	/// <summary>
	/// Carries the receipt and its liquidation totals to the payment picker through
	/// NavigationStaticCache rather than navigation parameters. The lists hold per-document sums,
	/// keyed by document Guid and type.
	/// </summary>
	public class DocumentPaymentPickerTransferData<TDocument, TDocumentItem>
		where TDocument : CashTransaction<TDocumentItem>
		where TDocumentItem : CashTransactionItem, new()
	{
		/// <summary>
		///  Current state of CashTransaction.
		/// </summary>
		public TDocument CashTransaction { get; set; }

		/// <summary>
		/// Amounts that are currently liquidated by the cash transaction.
		/// </summary>
		public List<LiquidatedDocumentInfo> CurrentlyLiquidatedAmounts { get; set; }

		/// <summary>
		/// Difference between amount that can be liquidated and amount that is liquidated.
		/// </summary>
		public List<LiquidatedDocumentInfo> LiquidatedAmountDifferences { get; set; }

		public DocumentPaymentPickerTransferData(TDocument cashTransaction, List<LiquidatedDocumentInfo> currentlyLiquidatedAmounts, List<LiquidatedDocumentInfo> liquidatedAmountDifferences)
		{
			// The references are stored as given, so the picker works on the same document
			// instance the caller still holds.
			CashTransaction = cashTransaction;
			CurrentlyLiquidatedAmounts = currentlyLiquidatedAmounts;
			LiquidatedAmountDifferences = liquidatedAmountDifferences;
		}
	}
}
