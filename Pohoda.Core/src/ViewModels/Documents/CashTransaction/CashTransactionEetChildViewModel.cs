using Pohoda.Core.Eet;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    /// <summary>
    /// EET section of a cash transaction; sending to EET is further gated by the documents its
    /// items settle.
    /// </summary>
    public class CashTransactionEetChildViewModel : DocumentEetChildViewModelBase<CashTransactionViewModel>
    {
        private bool canSendToEetWithRespectToLiquidatedDocuments;

        /// <summary>
        /// Both the base condition and the liquidated-document flag must hold for sending to be
        /// enabled.
        /// </summary>
        public override bool IsSentToEetEnabled => base.IsSentToEetEnabled && CanSendToEetWithRespectToLiquidatedDocuments;

        public bool CanSendToEetWithRespectToLiquidatedDocuments
        {
            get => canSendToEetWithRespectToLiquidatedDocuments;
            set
            {
                // Skips redundant change notifications when the value is unchanged.
                if (canSendToEetWithRespectToLiquidatedDocuments == value)
                {
                    return;
                }

                canSendToEetWithRespectToLiquidatedDocuments = value;
                RaisePropertyChanged(() => CanSendToEetWithRespectToLiquidatedDocuments);
                // IsSentToEetEnabled is derived from this flag, so it is raised as well.
                RaisePropertyChanged(() => IsSentToEetEnabled);
            }
        }

        public CashTransactionEetChildViewModel(CashTransactionViewModel parent) : base(parent)
        {
        }

        /// <summary>
        /// Stores the flag before any status change, because CanAutomaticallyChangeEetStatus reads
        /// it when the status is not CantEnter.
        /// </summary>
        public void UpdateEetStatusByLiquidatedDocuments(DocumentEetStatusEnum status, bool canSendToEet)
        {
            CanSendToEetWithRespectToLiquidatedDocuments = canSendToEet;

            // Can't send EET (status is null) and want to change status, need to set flag "do not enter"
            if (status == DocumentEetStatusEnum.CantEnter)
            {
                AutomaticallyChangeEetStatusToDoNotEnter();
                return;
            }

            // Can send EET so we need to refresh status
            TryAutomaticallyChangeEetStatus(status);
        }

        protected override bool CanAutomaticallyChangeEetStatus(DocumentEetStatusEnum desiredEetStatus)
        {
            // Base "immutability" condition is not satisfied 
            if (!base.CanAutomaticallyChangeEetStatus(desiredEetStatus))
            {
                return false;
            }

            // Base rules pass, so the outcome now depends only on the liquidated documents.
            return CanAutomaticallyChangeEetStatusWithRespectToLiquidatedDocuments(desiredEetStatus);
        }

        private bool CanAutomaticallyChangeEetStatusWithRespectToLiquidatedDocuments(DocumentEetStatusEnum desiredEetStatus)
        {
            // EET can be always set to not sent
            if (desiredEetStatus == DocumentEetStatusEnum.CantEnter)
            {
                return true;
            }

            // Can change status to some status which implies EET sent => need to check, if has sense
            return CanSendToEetWithRespectToLiquidatedDocuments;
        }
    }
}
