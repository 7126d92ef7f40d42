/*
 * Serves as the base for detail screens of one entity. On initialization it loads an existing
 * record by the Guid in its init parameters, or it creates a new concept in edit mode. Loads go
 * through IEntityService, and each new load cancels the previous one through a shared
 * CancellationTokenSource. Messenger subscriptions keep the screen in step with item changes,
 * reload requests, sync manager property changes and validation errors. State goes to an MvvmCross
 * bundle: the flags always, and Data only in edit mode, with optional persistence to company
 * settings. When the view appears, the screen can check that the record still exists and close
 * itself if it was deleted.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.ViewModels.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    public abstract class EntityViewModelBase<TEntity, TInitParameter> : TabbedEditableViewModelBase<TEntity, TInitParameter>, IEditableEntityDetailViewModel
        where TEntity : DataMemberWithGuid, new()
        where TInitParameter : DetailViewModelInitParameterBase, new()
    {
        #region fields
        
        private IEntityActionMenuProvider<TEntity> actionMenuProvider;
        /// <summary>
        /// This flag limits the container lookup to one attempt, even when no provider is
        /// registered.
        /// </summary>
        private bool isActionMenuProviderFirstTryToResolve = true;
        /// <summary>
        /// This is set when the screen must close while it is not displayed. OnIsDisplayedChanged
        /// performs the close once the screen is shown again.
        /// </summary>
        private bool isCloseActionRequested;
        private bool isToolbarButtonEnabled = true;

        /// <summary>
        /// Each new load cancels this source and replaces it, so only the latest load's token stays
        /// uncancelled.
        /// </summary>
        protected CancellationTokenSource LoadDataTokenSource;
        protected MvxSubscriptionToken SyncManagerOnPropertyChangedSubscriptionToken;
        protected MvxSubscriptionToken OnItemChangedMessageSubscriptionToken;
        protected MvxSubscriptionToken OnReloadItemsMessageSubscriptionToken;
        private MvxSubscriptionToken onValidationResultErrorMessageSubscriptionToken;

        #endregion

        #region properties
        
        public IEntityActionMenuProvider<TEntity> ActionMenuProvider
        {
            get
            {
                // When no provider is registered, the field stays null and later reads return null
                // without trying the container again.
                if (actionMenuProvider == null && isActionMenuProviderFirstTryToResolve)
                {
                    Mvx.IoCProvider.TryResolve(out actionMenuProvider);
                    isActionMenuProviderFirstTryToResolve = false;

                    // The first read returns whatever SetEntityActionContext gives back for a new
                    // DetailEntityActionContext. Later reads return the stored provider.
                    return actionMenuProvider?.SetEntityActionContext(new DetailEntityActionContext());
                }

                return actionMenuProvider;
            }
        }

        protected SyncManager SyncManager => SyncManager.Instance;

        private bool isInEditMode;

        public virtual bool IsInEditMode
        {
            get => isInEditMode;
            set
            {
                if (isInEditMode == value)
                    return;

                isInEditMode = value;

                RaisePropertyChanged(() => IsInEditMode);
            }
        }

        public Guid EntityId => Data.Guid;

        protected TEntity OldData;

        private bool wasChanged;
        public bool WasChanged
        {
            get => wasChanged;
            set
            {
                if (wasChanged == value)
                    return;

                wasChanged = value;

                RaisePropertyChanged(() => WasChanged);
            }
        }

        private bool isLoadDataAsyncInProgress = false;
        public bool IsLoadDataAsyncInProgress
        {
            get => isLoadDataAsyncInProgress;
            set
            {
                if (isLoadDataAsyncInProgress == value)
                    return;

                isLoadDataAsyncInProgress = value;

                RaisePropertyChanged(() => IsLoadDataAsyncInProgress);
            }
        }

        /// <summary>
        /// When true, ViewAppearedAsync checks that the loaded record still exists in the store.
        /// </summary>
        protected virtual bool ShouldCheckEntityDisplayability => false;

        /// <summary>
        /// The setter ignores its value, so editability depends only on whether Data is set.
        /// OnPropertyChanged re-raises this property when Data changes.
        /// </summary>
        public virtual bool IsEditable
        {
            get => Data != null;
            set
            {
            }
        }

        public virtual bool IsToolbarButtonEnabled
        {
            get => isToolbarButtonEnabled;
            set
            {
                if (isToolbarButtonEnabled == value)
                    return;

                isToolbarButtonEnabled = value;

                RaisePropertyChanged(() => IsToolbarButtonEnabled);
            }
        }

        #endregion

        protected EntityViewModelBase()
        {
            Mvx.IoCProvider.Resolve<IUserInteractionService>().HideSnackBar();
        }

        protected override async Task InitializeAsync()
        {
            // With null InitParameters the null-conditional gives null, and null == false is
            // false. Such a case therefore falls to the concept branch, like an empty Guid does.
            if (InitParameters?.Guid.IsEmpty() == false)
            {
                IsConcept = false;
                await LoadDataAsync();
            }
            else if (!IsRestoredFromBundle)
            {
                // A new record with no Guid and no restored state starts as a concept in edit
                // mode. After a restore from the bundle neither branch runs, so the restored Data
                // is kept.
                IsInEditMode = true;
                IsConcept = true;
                await CreateNewEntityAsync();
            }
        }

        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();

            if (ShouldCheckEntityDisplayability)
            {
                // A concept has no stored record yet, so there is nothing to check.
                if (IsConcept)
                    return;

                try
                {
                    var entityGuidToLoad = GetEntityGuidToLoad();

                    // An empty Guid counts as present. When neither the init parameters nor Data
                    // have a Guid, GetEntityGuidToLoad throws, and the catch below closes the
                    // screen.
                    var isEntityMissing = !entityGuidToLoad.IsEmpty() && !await Mvx.IoCProvider.Resolve<IEntityService<TEntity>>().ExistsAsync(entityGuidToLoad);

                    if (isEntityMissing)
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.RecordOpenDeleted);
                        CloseSelf();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure of the check is logged, and the screen closes without an alert.
                    ErrorLog.LogError(LoggedError.Create(ex, GetType() + "." + nameof(ViewAppearedAsync)));

                    CloseSelf();
                }
            }
        }

        protected override void OnIsDisplayedChanged()
        {
            base.OnIsDisplayedChanged();

            // The flag is reset before the deferred close from OnReloadItemsMessage runs, so the
            // close happens only once.
            if (IsDisplayed && isCloseActionRequested)
            {
                isCloseActionRequested = false;
                CloseSelf();
            }
        }

        /// <summary>
        /// Reload starts the load without waiting for it, while ReloadAsync lets the caller await
        /// the same work.
        /// </summary>
        public void Reload()
        {
            LoadData();
        }

        public async Task ReloadAsync()
        {
            await LoadDataAsync();
        }

        /// <summary>
        /// Exceptions are handled inside LoadDataAsync, so this async void wrapper only starts it.
        /// </summary>
        protected async void LoadData()
        {
            await LoadDataAsync();
        }

        protected async Task LoadDataAsync()
        {
            LoadingText = SharedStrings.LoadingDataText;

            // The finally block below ends this busy action on success, on cancellation and on
            // error alike.
            BusyActionActivatorService.StartBusyActionWithDelay();

            try
            {
                IsLoadDataAsyncInProgress = true;

                WasChanged = false;

                // Cancelling the earlier load stops it from overwriting newer data. That load then
                // ends with a cancellation exception, which the catches below absorb silently.
                LoadDataTokenSource?.Cancel();
                LoadDataTokenSource = new CancellationTokenSource();

                await LoadDataAsync(LoadDataTokenSource.Token);
                // Additional data loads only after the main record and shares its token. For
                // example, a second load started during the first cancels both of the first load's
                // steps.
                await LoadAdditionalData(LoadDataTokenSource.Token);

                IsLoadDataAsyncInProgress = false;
            }
            catch (TargetInvocationException)
            {
                //fall-thru
            }
            catch (TaskCanceledException)
            {
                //fall-thru
            }
            catch (OperationCanceledException)
            {
                //fall-thru
            }
            catch (Exception ex)
            {
                // Errors other than cancellation or TargetInvocationException are logged, and then
                // the user sees a loading-error alert.
                ErrorLog.LogError(LoggedError.Create(ex, GetType().FullName + ".LoadData()"));

                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorLoadingData);
            }
            finally
            {
                BusyActionActivatorService.FinishBusyAction();
            }
        }

        protected virtual Task LoadAdditionalData(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        protected virtual async Task LoadDataAsync(CancellationToken token)
        {
            // Restored Data already came from the bundle and may hold unsaved edits, so the store
            // copy must not replace it.
            if (!IsRestoredFromBundle)
            {
                Data = await Mvx.IoCProvider.Resolve<IEntityService<TEntity>>().GetEntityAsync(GetEntityGuidToLoad(), token);

                // The requested tab is applied again after each successful load.
                HandleInitialTabActivation();
            }
        }

        /// <summary>
        /// The Guid from the init parameters takes precedence, then the Guid of the current Data.
        /// An ArgumentException is thrown when both are empty or missing.
        /// </summary>
        protected Guid GetEntityGuidToLoad()
        {
            if (InitParameters?.Guid.IsEmpty() == false)
                return InitParameters.Guid;

            if (Data?.Guid.IsEmpty() == false)
                return Data.Guid;

            throw new ArgumentException("Unable to determine entity guid to load.");
        }

        public void ActivateTab(int tabIndex)
        {
            // The action is queued to run after the view has appeared. If ActivateTabAction is
            // null at that point, nothing happens.
            RegisterEventForProcessingAfterViewAppeared(() =>
                                                        {
                                                            ActivateTabAction?.Invoke(tabIndex);
                                                        });
        }

        protected void HandleInitialTabActivation()
        {
            // A negative index means that no tab was requested.
            if (InitParameters.DisplayedTabIndex < 0)
                return;

            ActivateTab(InitParameters.DisplayedTabIndex);
        }

        protected override void BackupState(IMvxBundle bundle)
        {
            // The common flags are written first. Data is written only while editing, because an
            // unedited record can be reloaded from the store.
            BackupStateCommon(bundle);

            if (IsInEditMode)
                BackupStateWhenModified(bundle);
            else
                BackupStateWhenUnmodified(bundle);

            // When required, the position is also saved to company settings along with the bundle
            // contents. This happens only for a known agenda, with HasUnsavedChanges taken from
            // the edit mode.
            if (IsCurrentStatePersistingRequired && CurrentApplicationPositionId != AgendaTypeEnum.Unknown)
            {
                var currentApplicationPosition = new ApplicationPositionBackup
                                                 {
                                                     PositionId = CurrentApplicationPositionId,
                                                     EntityId = Data.Guid,
                                                     HasUnsavedChanges = IsInEditMode
                                                 };

                var currentApplicationUnsavedData = new ApplicationUnsavedDataBackup
                                                    {
                                                        ViewModelTypeName = GetType().AssemblyQualifiedName,
                                                        Data = bundle.Data
                                                    };

                SettingsProvider.CompanySettings.BackupApplicationState(currentApplicationPosition, currentApplicationUnsavedData);
            }
        }

        protected virtual void BackupStateCommon(IMvxBundle bundle)
        {
            bundle.WriteValue(nameof(ParentGuid), ParentGuid);
            bundle.WriteValue(nameof(IsInEditMode), IsInEditMode);
            bundle.WriteValue(nameof(WasChanged), WasChanged);
            bundle.WriteValue(nameof(IsConcept), IsConcept);
        }

        protected virtual void BackupStateWhenModified(IMvxBundle bundle)
        {
            bundle.WriteValue(nameof(Data), Data);
        }

        protected virtual void BackupStateWhenUnmodified(IMvxBundle bundle)
        {
        }

        protected override void RestoreState(IMvxBundle bundle)
        {
            RestoreStateCommon(bundle);

            // RestoreStateCommon has just read IsInEditMode, so this branch follows the saved
            // flag. Reversing these steps would pick the branch from the current value instead.
            if (IsInEditMode)
                RestoreStateWhenModified(bundle);
            else
                RestoreStateWhenUnmodified(bundle);
        }

        protected virtual void RestoreStateCommon(IMvxBundle bundle)
        {
            // Each key missing from the bundle falls back to the default given here.
            ParentGuid = bundle.ReadValue(nameof(ParentGuid), default(Guid));

            IsInEditMode = bundle.ReadValue(nameof(IsInEditMode), false);
            WasChanged = bundle.ReadValue(nameof(WasChanged), false);
            IsConcept = bundle.ReadValue(nameof(IsConcept), false);
        }

        protected override void RestoreStateWhenModified(IMvxBundle bundle)
        {
            // When no Data was saved, the method changes nothing more. IsRestoredFromBundle then
            // stays as it was, so InitializeAsync proceeds as usual.
            var data = bundle.ReadValue(nameof(Data), default(TEntity));

            if (data == null)
                return;

            Data = data;
            // Setting this flag makes LoadDataAsync(token) and InitializeAsync keep the restored
            // Data. WasChanged marks it as holding unsaved edits.
            IsRestoredFromBundle = true;
            WasChanged = true;
        }

        protected virtual void RestoreStateWhenUnmodified(IMvxBundle bundle)
        {
        }

        protected virtual async void OnItemChangedMessage(ItemChangedMessage<TEntity> message)
        {
            // Null messages or items, an unloaded screen, messages about other records and
            // deletions are all ignored. Otherwise Data is replaced by the message's item object.
            if (message == null)
                return;

            if (message.Item == null || Data == null)
                return;

            if (message.Item.Guid != Data.Guid)
                return;

            if (message.Action == ItemActionEnum.DELETE)
                return;

            Data = message.Item;
        }

        protected virtual async void OnReloadItemsMessage(ReloadItemsMessage message)
        {
            // A record that still exists under the current rights keeps the screen open. If the
            // existence check throws, the screen logs and closes, and the code then still reaches
            // the alert-or-defer step.
            if (message.IsReloadingDueToInsufficientRights)
            {
                try
                {
                    var existsEntityForGuid = await Mvx.IoCProvider.Resolve<IEntityService<TEntity>>().ExistsAsync(GetEntityGuidToLoad());

                    if (existsEntityForGuid)
                        return;
                }
                catch (Exception ex)
                {
                    ErrorLog.LogError(LoggedError.Create(ex, GetType() + "." + nameof(OnReloadItemsMessage)));
                    CloseSelf();
                }

                // A hidden screen only sets a flag, and OnIsDisplayedChanged closes it once it is
                // shown again.
                if (IsDisplayed)
                {
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.InsufficientRightsToAccessEntity);
                    CloseSelf();
                }
                else
                {
                    isCloseActionRequested = true;
                }
            }
            else
            {
                // Any other reload request reloads the record, cancelling a load already running.
                await LoadDataAsync();
            }
        }

        public virtual void ResetOldData()
        {
        }

        protected virtual void SyncManagerOnPropertyChanged(AppMessages.SyncManagerPropertyChanged e)
        {
            if (SyncManager == null)
                return;

            // Only a Status change re-raises IsBusy. Every message is also passed to
            // HandleSyncManagerErrorEvent.
            if (e.Property.Equals("Status"))
                RaisePropertyChanged(() => IsBusy);

            HandleSyncManagerErrorEvent(e);
        }
        
        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // The null checks make repeated subscribing harmless, leaving one subscription per
            // message type. The tokens are kept so that UnsubscribeMessageHandlers can dispose
            // them.
            if (SyncManagerOnPropertyChangedSubscriptionToken == null)
            {
                SyncManagerOnPropertyChangedSubscriptionToken = Messenger.Subscribe<AppMessages.SyncManagerPropertyChanged>(SyncManagerOnPropertyChanged);
            }

            if (OnItemChangedMessageSubscriptionToken == null)
            {
                OnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<TEntity>>(OnItemChangedMessage);
            }

            if (OnReloadItemsMessageSubscriptionToken == null)
            {
                OnReloadItemsMessageSubscriptionToken = Messenger.Subscribe<ReloadItemsMessage>(OnReloadItemsMessage);
            }

            if (onValidationResultErrorMessageSubscriptionToken == null)
            {
                onValidationResultErrorMessageSubscriptionToken = Messenger.Subscribe<ValidationResultErrorMessage>(OnValidationResultErrorMessage);
            }
        }

        private void OnValidationResultErrorMessage(ValidationResultErrorMessage message)
        {
            // Messages for TEntity or any type derived from it are accepted, and the others are
            // dropped.
            if (!typeof(TEntity).IsAssignableFrom(message.EntityType))
                return;

            AttachErrors(message.ValidationResults);
            NotifyErrorEvent();
        }

        protected override void UnsubscribeMessageHandlers()
        {
            // Each token is disposed and then nulled, so a later SubscribeMessageHandlers call
            // subscribes afresh. The base class is called last.
            SyncManagerOnPropertyChangedSubscriptionToken?.Dispose();
            SyncManagerOnPropertyChangedSubscriptionToken = null;

            OnItemChangedMessageSubscriptionToken?.Dispose();
            OnItemChangedMessageSubscriptionToken = null;

            OnReloadItemsMessageSubscriptionToken?.Dispose();
            OnReloadItemsMessageSubscriptionToken = null;

            onValidationResultErrorMessageSubscriptionToken?.Dispose();
            onValidationResultErrorMessageSubscriptionToken = null;

            base.UnsubscribeMessageHandlers();
        }

        protected override void OnDisposed()
        {
            //detach event
            if (Data != null)
                Data.PropertyChanged -= _data_PropertyChanged;

            base.OnDisposed();
        }

        public async Task<IEntityActionMenuHolder> GetEntityActionMenuHolder()
        {
            // Without Data, the menu is built from the init parameter Guid. Otherwise it is built
            // from the loaded entity.
            if (Data == null)
                return await ActionMenuProvider.GetEntityActionMenuHolder(InitParameters.Guid);

            return await ActionMenuProvider.GetEntityActionMenuHolder(Data);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // IsEditable is computed from Data, so it needs its own notification whenever Data
            // changes.
            if (args.PropertyName == nameof(Data))
                RaisePropertyChanged(() => IsEditable);
        }
    }
}
