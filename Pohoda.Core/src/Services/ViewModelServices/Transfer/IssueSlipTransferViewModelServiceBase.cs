using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    /// <summary>
    /// Base for transferring <see cref="IssueSlip"/>.
    /// </summary>
    /// <typeparam name="TTargetDocument">Target document type of transfer operation.</typeparam>
    /// <typeparam name="TTargetDocumentItem">Target document item type of transfer operation.</typeparam>
    public abstract class IssueSlipTransferViewModelServiceBase<TTargetDocument, TTargetDocumentItem> : DocumentTransferViewModelServiceBase<IssueSlip, IssueSlipItem, TTargetDocument, TTargetDocumentItem>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        #region Override Properties

        /// <inheritdoc/>
        protected override string DocumentTitle => SharedStrings.IssueSlipTitle;

        /// <inheritdoc/>
        protected override string DocumentTransferTitle => SharedStrings.TransferIssueSlip;

        /// <inheritdoc/>
        protected override string ForDocumentTransferYouNeedInternetConnection => SharedStrings.ForIssueSlipsTransferYouNeedInternetConnection;

        /// <inheritdoc/>
        protected override string DocumentProcessingIsInProgress => SharedStrings.IssueSlipProcessingIsInProgress;

        /// <inheritdoc/>
        protected override string TransferToDocument => SharedStrings.TransferToIssueSlip;

        #endregion
    }
}
