using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    /// <summary>
    /// Base for transferring <see cref="IssuedOffer"/>.
    /// </summary>
    /// <typeparam name="TTargetDocument">Target document type of transfer operation.</typeparam>
    /// <typeparam name="TTargetDocumentItem">Target document item type of transfer operation.</typeparam>
    public abstract class IssuedOfferTransferViewModelServiceBase<TTargetDocument, TTargetDocumentItem> : DocumentTransferViewModelServiceBase<IssuedOffer, IssuedOfferItem, TTargetDocument, TTargetDocumentItem>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        #region Override Properties

        /// <inheritdoc/>
        protected override string DocumentTitle => SharedStrings.IssuedOfferTitle;

        /// <inheritdoc/>
        protected override string DocumentTransferTitle => SharedStrings.TransferIssuedOffer;

        /// <inheritdoc/>
        protected override string ForDocumentTransferYouNeedInternetConnection => SharedStrings.ForIssuedOfferTransferYouNeedInternetConnection;

        /// <inheritdoc/>
        protected override string DocumentProcessingIsInProgress => SharedStrings.IssuedOfferProcessingIsInProgress;

        /// <inheritdoc/>
        protected override string TransferToDocument => SharedStrings.TransferToIssueSlip;

        #endregion
    }
}
