/*
 * Adds document steps to the generic copy flow. A cloneability check runs before the rights check,
 * and an optional item-template warning comes before cloning through the document factory with the
 * document's numerical series. A successful clone is sent to sync unless handled online, and a
 * dialog then offers to open it by Guid. Failures become alerts, or, when validation errors
 * remain, the unsaved clone opens in edit mode via the static navigation cache.
 */
using System.Threading.Tasks;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public abstract class DocumentCopyServiceBase<TDocument, TDocumentDetailViewModel, TNumericalSeries> : EntityCopyServiceBase<TDocument>
        where TDocument : class, IDocument, new()
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentDetailViewModel : IDocumentViewModel
    {
        /// <summary>
        /// The base flow's confirmation dialog shows the source document's number.
        /// </summary>
        protected override string CopyMessage => this.Entity.DocumentNumber;

        protected override async Task<bool> CanCopy()
        {
            // The rights check in the base class is consulted only when the document itself
            // reports it can be cloned.
            var entityIsCloneable = Entity.IsCloneable;
            if (entityIsCloneable)
            {
                entityIsCloneable = await base.CanCopy();
            }

            return entityIsCloneable;
        }

        protected override async Task Copy()
        {
            var displayService = Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>();
            // A false result ends the copy without further messages here; the base class's finally
            // block still clears the busy indicator.
            if (!await displayService.ShowItemTemplateCheckWarningWhenNeeded(this.Entity, DataModels.Enums.DocumentActionEnum.Copy))
            {
                return;
            }

            // The base class cancels the previous token source before creating this one, so a new
            // request on the same instance cancels a clone still in flight.
            var cloneResult = await Mvx.IoCProvider.Resolve<IDocumentFactory<TDocument>>().TryClone<TNumericalSeries>(this.Entity, this.CloneCancellationTokenSource.Token);

            if (cloneResult.Success)
            {
                // A clone not handled online is flagged as syncing and handed to the sync manager
                // before the dialog appears.
                if (!cloneResult.HandledOnline)
                {
                    cloneResult.Entity.IsSyncing = true;
                    await SyncManager.Instance.SyncSendItem(cloneResult.Entity);
                }

                // ShowDecisionAlert is not awaited, so Copy returns and the busy action finishes
                // while the dialog is still open.
                ShowDecisionDialog(cloneResult);
            }
            else if (!cloneResult.ErrorWithoutDisplayingMessage)
            {
                // Branches are tried in order: numerical series error, offline, server message,
                // then validation errors; ErrorWithoutDisplayingMessage skips them all.
                if (cloneResult.ErrorInNumericalSeries)
                {
                    // Only the first error's text is shown; blank text falls back to the generic
                    // error string.
                    var message = cloneResult.Errors[0].ErrorMessage.IsNullOrWhiteSpace() ? SharedStrings.UnspecifiedError : cloneResult.Errors[0].ErrorMessage;
                    await this.UserInteractionService.ShowAlertAsync(message);
                }
                else if (cloneResult.ErrorOffline)
                {
                    await this.UserInteractionService.ShowAlertAsync(SharedStrings.CopyDocumentNoInternet);
                }
                else if (!cloneResult.Message.IsNullOrWhiteSpace())
                {
                    await this.UserInteractionService.ShowAlertAsync(cloneResult.Message);
                }
                else
                {
                    // With no errors, or when the user answers No, the copy ends silently.
                    var showValidationDialog = cloneResult.Errors.Count > 0;
                    if (showValidationDialog)
                    {
                        showValidationDialog = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.ListItemActionCopy, SharedStrings.CopyInfoNeeded);
                    }

                    if (showValidationDialog)
                    {
                        await ShowDocumentViaCache(cloneResult.Entity);
                    }
                }
            }
        }

        /// <summary>
        /// The button reloads the clone from the document service by Guid rather than using the
        /// in-memory result.
        /// </summary>
        private void ShowDecisionDialog(CloneResult<TDocument> result)
        {
            this.UserInteractionService.ShowDecisionAlert(
                string.Empty,
                SharedStrings.DocumentCloneFinished,
                new DialogChoice()
                {
                    ButtonAction = async () =>
                    {
                        if (result.Entity == null)
                        {
                            return;
                        }

                        var copiedDocument = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetEntityAsync(result.Entity.Guid);

                        // A document counts as deleted when its SyncStatus holds no bits other
                        // than SyncDeletedFlag.
                        if (copiedDocument == null || (copiedDocument.SyncStatus & ItemSyncStatusFlags.SyncDeletedFlag) == copiedDocument.SyncStatus)
                        {
                            await this.UserInteractionService.ShowMessageAsync(SharedStrings.DocOpenDeleted);

                            return;
                        }

                        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TDocumentDetailViewModel, NavigationParentItemDetail>(
                            new NavigationParentItemDetail
                            {
                                Guid = result.Entity.Guid,
                            });
                    },
                    ButtonText = SharedStrings.DocumentCopyOpenButton,
                });
        }

        private async Task ShowDocumentViaCache(TDocument document)
        {
            // Navigation passes Guid.Empty, so the clone object itself is handed over through this
            // static cache, filled before Navigate is called.
            NavigationStaticCache.CachedObject = document;

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TDocumentDetailViewModel, NavigationParentItemDetail>(
                new NavigationParentItemDetail
                {
                    Guid = System.Guid.Empty,
                    IsInEditMode = true,
                    IsOpenedFromErrorCloning = true,
                });
        }
    }
}
