/*
 * Provides the shared list behaviour for document agendas: loading grid rows through the resolved
 * document service, filling in currency symbols for foreign-currency document types, and handling
 * delete, clone and open actions. Grid data flows from LoadGridDataAsync through
 * LoadCurrencySymbol, which reads a Guid-to-symbol map built lazily, once per instance, from the
 * session currencies. Deletion first checks item-template rights on the document with its
 * children, then reloads the document with its items before passing it to the base deletion.
 * Cloning runs under a busy indicator with its own cancellation source, sends a clone made offline
 * to sync, and reports each kind of failure with a different message.
 */
using System.Collections.Generic;
using System.Threading;
using MvvmCross;
using Velsara.Common.Extensions;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.Eet;
using Pohoda.Core.EntityService;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.ViewModelServices.Eet;

namespace Pohoda.Core.ViewModels.Documents
{
    public abstract class DocumentListViewModelBase<TDocument, TDocumentItem,
        TDocumentViewModel, TNumericalSeries, TDocumentFactory,
        TDocumentItemViewModel, TDocumentFilterModel> : FilterableListViewModelBase<TDocument,
            TDocumentViewModel, TDocumentFilterModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem,
            TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentFilterModel : DocumentAgendaFilterModel
    {
        /// <summary>
        /// Cancellation source for the clone in progress; CloneDocument cancels the previous source
        /// before replacing it, so a clone still running is signalled to stop when a new one
        /// starts.
        /// </summary>
        protected CancellationTokenSource CloneTokenSource;

        /// <summary>
        /// Resolved from the IoC container on first use and kept in the backing field below for
        /// later reads.
        /// </summary>
        private LicenceService LicenceService
            => this.licenceService ??= Mvx.IoCProvider.Resolve<LicenceService>();

        private IDocumentService<TDocument> documentService;

        protected IDocumentService<TDocument> DocumentService => this.documentService ??= Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();

        private LicenceService licenceService;

        private Dictionary<Guid, string> currencySymbolByGuidDictionary;

        /// <summary>
        /// Built on first read. For document types that do not implement IForeignCurrencyDocument
        /// it stays an empty map, so every lookup yields null.
        /// </summary>
        protected Dictionary<Guid, string> CurrencySymbolByGuidDictionary
        {
            get
            {
                if (this.currencySymbolByGuidDictionary != null) return this.currencySymbolByGuidDictionary;

                InitializeCurrencySymbolByGuidDictionary();
                return this.currencySymbolByGuidDictionary;
            }
        }

        /// <summary>
        /// The session currencies are copied once, so later changes to App.Session.Currencies are
        /// not seen by this map. ToDictionary throws if two session currencies share a Guid.
        /// </summary>
        void InitializeCurrencySymbolByGuidDictionary()
        {
            var isForeignCurrencyDocument = typeof(IForeignCurrencyDocument).IsAssignableFrom(typeof(TDocument));
            if (!isForeignCurrencyDocument)
            {
                this.currencySymbolByGuidDictionary = new Dictionary<Guid, string>();
                return;
            }


            this.currencySymbolByGuidDictionary = App.Session.Currencies
                .ToDictionary
                (
                    c => c.Guid,
                    c => c.GetSymbolOrCode()
                );
        }

        /// <summary>
        /// When the list is opened to restore data, it immediately navigates on to the detail view
        /// model with the same Guid and the restore flag still set.
        /// </summary>
        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);
            if (this.InitParameters.IsDataRestoreRequested)
            {
                NavigateTo<TDocumentViewModel>(new NavigationParentItemDetail
                {
                    IsDataRestoreRequested = true,
                    Guid = parameters.Guid
                });
            }
        }

        protected override async Task ResortAsync()
        {
            await SearchFilterAsync(string.Empty);
        }

        /// <summary>
        /// Loads the filtered rows and fills in their currency symbols before the grid receives
        /// them.
        /// </summary>
        protected override async Task<List<TDocument>> GetGridData(System.Threading.CancellationToken token)
        {
            var results = await this.DocumentService.LoadGridDataAsync(this.FilterModel, token);
            return LoadCurrencySymbol(results);
        }

        /// <summary>
        /// Mutates the given documents in place and returns the same list. A symbol is set only
        /// when the map holds a non-blank entry for the document's currency Guid; otherwise the
        /// existing CurrencySymbol is kept. For example, a document whose CurrencyGuid matches no
        /// session currency keeps its previous symbol.
        /// </summary>
        protected List<TDocument> LoadCurrencySymbol(List<TDocument> results)
        {
            var isForeignCurrencyDocument = typeof(IForeignCurrencyDocument).IsAssignableFrom(typeof(TDocument));

            if(!isForeignCurrencyDocument) return results;

            // OfType is needed because TDocument itself is not constrained to the interface, even
            // though the type check above has passed.
            var foreignCurrencyDocuments = results.OfType<IForeignCurrencyDocument>();

            foreach (var doc in foreignCurrencyDocuments)
            {
                var symbol = CurrencySymbolByGuidDictionary.GetValueOrDefault(doc.CurrencyGuid);
                if (!symbol.IsNullOrWhiteSpace())
                {
                    doc.CurrencySymbol = symbol;
                }
            }

            return results;
        }

        /// <summary>
        /// On iOS the action is sending by e-mail and is appended at the end; on other platforms it
        /// is a preview and is inserted first. For example, [Copy, Delete] becomes [Copy, Delete,
        /// SendByEmail] on iOS and [Preview, Copy, Delete] elsewhere.
        /// </summary>
        protected void GetPreviewOrEmailAction(List<string> actions)
        {
            string previewOrEmailAction;
            if (AppInfo.Instance.Platform == Constants.ApplicationPlatform.Ios)
            {
                previewOrEmailAction = SharedStrings.ListItemActionSendByEmail;
                actions.Add(previewOrEmailAction);
            }
            else
            {
                previewOrEmailAction = SharedStrings.ListItemActionPreview;
                actions.Insert(0, previewOrEmailAction);
            }
        }

        /// <summary>
        /// A change of either the date or the document number reports that the row order must be
        /// recomputed.
        /// </summary>
        protected override bool CheckItemOrderChange(TDocument oldItem, TDocument newItem) =>
            !oldItem.Date.Equals(newItem.Date) || !oldItem.DocumentNumber.Equals(newItem.DocumentNumber);

        /// <summary>
        /// Loads the document with its children so the rights check sees every item's template. If
        /// the check fails, no delete dialog is shown.
        /// </summary>
        public override async Task ShowDeleteDialogAsync(TDocument item)
        {
            var itemWithItems = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetEntityWithChildrenAsync(item.Guid);
            if(!await Mvx.IoCProvider.Resolve<IDocumentViewModelService<TDocument>>().CheckIfCanDeleteDocumentAccordingToRightsForItemTemplates(itemWithItems)) return;

            await base.ShowDeleteDialogAsync(item);
        }

        protected override async Task DeleteEntityAsync(TDocument item,
            System.Threading.CancellationToken token)
        {
            // nacteni cele faktury vcetne polozek kvuli vymazani vazby v katalogovych polozkach
            item = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetDocumentWithItemsAsync(item.Guid, token);
            await base.DeleteEntityAsync(item, token);
        }

        public async Task CloneDocument(TDocument document)
        {
            CloneTokenSource?.Cancel();
            CloneTokenSource = new CancellationTokenSource();
            try
            {
                LoadingText = SharedStrings.DocumentCopyLoading;
                StartBusyActionWithDelay();

                // Warns about item templates first; a false answer ends the clone before anything
                // is created.
                var valid = await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded<TDocument, TDocumentItem>(document);
                if (!valid) return;
                
                // TryClone receives the current token, so starting another clone cancels this one,
                // and the resulting OperationCanceledException is swallowed below.
                var result = await new TDocumentFactory().TryClone<TNumericalSeries>(document, CloneTokenSource.Token);
                if (result.Success)
                {
                    // A clone that was not created online is marked as syncing and pushed to sync
                    // right away.
                    if (!result.HandledOnline)
                    {
                        result.Item.IsSyncing = true;
                        await SyncManager.GetInstance().SyncSendItem(result.Item);
                    }
                    // The dialog offers to open the copy. Its button re-reads the copy from
                    // storage, because it may have been removed between the clone and the tap.
                    UserInteractionService.ShowDecisionAlert(string.Empty, SharedStrings.DocumentCloneFinished,
                        new DialogChoice
                        {
                            ButtonAction = async () =>
                            {
                                if (result.Item == null) return;

                                var item = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetEntityAsync(result.Item.Guid);
                                if (item == null || (item.SyncStatus & ItemSyncStatusFlags.SyncDeletedFlag) == item.SyncStatus)
                                {
                                    await UserInteractionService.ShowMessageAsync(SharedStrings.DocOpenDeleted);
                                    return;
                                }
                                
                                ItemSelected.Execute(result.Item);
                            },
                            ButtonText = SharedStrings.DocumentCopyOpenButton
                        }
                    );
                }
                else if (!result.ErrorWithoutDisplayingMessage)
                {
                    // Failure branches are tested in order, and only the first match shows
                    // anything: a numbering error, then offline, then an explicit message, then
                    // validation errors. A numbering error shows the first error's text, or a
                    // generic text when that is blank.
                    if (result.ErrorInNumericalSerie)
                    {
                        var error = result.Errors[0].ErrorMessage.IsNullOrWhiteSpace() ? SharedStrings.UnspecifiedError : result.Errors[0].ErrorMessage;
                        await UserInteractionService.ShowAlertAsync(error);
                    }
                    else if (result.ErrorOffline)
                    {
                        await UserInteractionService.ShowAlertAsync(SharedStrings.CopyDocumentNoInternet);
                    }
                    else if (!result.Message.IsNullOrWhiteSpace())
                    {
                        await UserInteractionService.ShowAlertAsync(result.Message);
                    }
                    else if (result.Errors.Any())
                    {
                        // For remaining errors, the user may still open the unsaved copy in edit
                        // mode through the navigation cache.
                        var openForCopyAnyway =
                            await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.ListItemActionCopy, SharedStrings.CopyInfoNeeded);
                        if (openForCopyAnyway) ShowDocumentViaCache(result.Item);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // nothing to do
            }
            finally
            {
                // Runs on every exit path, including early returns and cancellation, so the busy
                // indicator is always finished.
                FinishBusyAction();
            }
        }

        /// <summary>
        /// Hands the in-memory document over through NavigationStaticCache rather than by Guid, and
        /// navigates with an empty Guid and edit mode set.
        /// </summary>
        public void ShowDocumentViaCache(TDocument document)
        {
            NavigationStaticCache.CachedObject = document;
            NavigateTo<TDocumentViewModel>(new NavigationParentItemDetail
            {
                Guid = System.Guid.Empty,
                IsInEditMode = true
            });
        }

        protected override bool EstimateIsEntityEditable(TDocument entity)
        {
            // if document is a replica of offline document, we must not treat it as editable,
            // so its PhSyncDate is tested too
            if (!base.EstimateIsEntityEditable(entity))
            {
                return false;
            }

            return !entity.PhSyncDate.HasValue;
        }

        /// <summary>
        /// After the base update, refreshes the currency symbol from the live session currencies
        /// rather than from the cached map. The symbol is left unchanged when the currency is not
        /// found or the session list is null.
        /// </summary>
        protected override async Task UpdateItemInternal(TDocument item)
        {
            await base.UpdateItemInternal(item);

            if (!(item is IForeignCurrencyDocument document)) return;

            var account = App.Session.Currencies?.Find(x => x.Guid == document.CurrencyGuid);

            if (account != null)
            {
                item.CurrencySymbol = account.GetSymbolOrCode();
            }

        }

        /// <summary>
        /// Starts the licence refresh without awaiting it, then continues with the base appearance
        /// logic.
        /// </summary>
        protected override Task ViewAppearedAsync()
        {
            LicenceService
                .UpdateLicenseInfoFromApiIfNeededOnBackground();

            return base.ViewAppearedAsync();
        }
    }
}
