/*
 * Adds a liquidated-documents gate to the receipt cash transaction's EET child view model. The
 * gate flag disables the sent-to-EET switch through IsSentToEetEnabled. It also blocks automatic
 * EET status changes unless the target is DoNotEnter. Callers set the flag and request a status
 * change in one step through UpdateEetStatusByLiquidatedDocuments.
 */
using Pohoda.Core.Eet;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction
{
	public class ReceiptCashTransactionEetChildViewModel : DocumentEetChildViewModelBase<ReceiptCashTransactionViewModel>
	{
		public override bool IsSentToEetEnabled => base.IsSentToEetEnabled && CanSendToEetWithRespectToLiquidatedDocuments;

		private bool canSendToEetWithRespectToLiquidatedDocuments;
		public bool CanSendToEetWithRespectToLiquidatedDocuments
		{
			get { return canSendToEetWithRespectToLiquidatedDocuments; }
			// Both notifications are raised because IsSentToEetEnabled is derived from this flag.
			set
			{
				if (canSendToEetWithRespectToLiquidatedDocuments != value)
				{
					canSendToEetWithRespectToLiquidatedDocuments = value;
					RaisePropertyChanged(nameof(CanSendToEetWithRespectToLiquidatedDocuments));
					RaisePropertyChanged(nameof(IsSentToEetEnabled));
				}
			}
		}

		/// <summary>
		/// The flag is stored before either status call, so any check of
		/// CanAutomaticallyChangeEetStatus made during that call already sees the new value.
		/// DoNotEnter takes its own dedicated path.
		/// </summary>
		public void UpdateEetStatusByLiquidatedDocuments(DocumentEetStatusEnum status, bool canSendToEet)
		{
			CanSendToEetWithRespectToLiquidatedDocuments = canSendToEet;
			if (status == DocumentEetStatusEnum.DoNotEnter)
			{
				AutomaticallyChangeEetStatusToDoNotEnter();
			}
			else
			{
				TryAutomaticallyChangeEetStatus(status);
			}
		}

		protected override bool CanAutomaticallyChangeEetStatus(DocumentEetStatusEnum desiredEetStatus)
		{
			if (!base.CanAutomaticallyChangeEetStatus(desiredEetStatus))
			{
				return false;
			}
			return CanAutomaticallyChangeEetStatusWithRespectToLiquidatedDocuments(desiredEetStatus);
		}

		/// <summary>
		/// DoNotEnter is always allowed here. Any other target passes only while the flag is true,
		/// so with the flag false a change to Waiting is refused.
		/// </summary>
		private bool CanAutomaticallyChangeEetStatusWithRespectToLiquidatedDocuments(DocumentEetStatusEnum desiredEetStatus)
		{
			if (desiredEetStatus == DocumentEetStatusEnum.DoNotEnter)
			{
				return true;
			}
			return CanSendToEetWithRespectToLiquidatedDocuments;
		}
	}
}
