/*
 * Bundles a receipt cash transaction with two lists of liquidated-document information, the
 * currently liquidated amounts and the differences in those amounts, into one object. The
 * constructor stores the three given references as they are, without copying them or checking them
 * for null.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
	public class DocumentPaymentPickerTransferData
	{
		public Pohoda.Core.DataModels.Documents.ReceiptCashTransaction CashTransaction { get; set; }

		public List<LiquidatedDocumentInfo> CurrentlyLiquidatedAmounts { get; set; }

		public List<LiquidatedDocumentInfo> LiquidatedAmountDifferences { get; set; }

		public DocumentPaymentPickerTransferData(Pohoda.Core.DataModels.Documents.ReceiptCashTransaction cashTransaction, List<LiquidatedDocumentInfo> currentlyLiquidatedAmounts, List<LiquidatedDocumentInfo> liquidatedAmountDifferences)
		{
			CashTransaction = cashTransaction;
			CurrentlyLiquidatedAmounts = currentlyLiquidatedAmounts;
			LiquidatedAmountDifferences = liquidatedAmountDifferences;
		}
	}
}
