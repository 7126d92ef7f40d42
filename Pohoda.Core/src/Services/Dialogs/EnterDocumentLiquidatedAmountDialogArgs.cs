/*
 * Dialog arguments pairing a liquidated document grid row with a nullable liquidated amount.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.Dialogs
{
	public class EnterDocumentLiquidatedAmountDialogArgs : DialogArgsBase
	{
		public LiquidatedDocumentGridRow LiquidatedDocument { get; set; }
		public decimal? LiquidatedAmount { get; set; }
	}
}
