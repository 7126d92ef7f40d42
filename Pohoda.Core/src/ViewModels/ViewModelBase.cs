using MvvmCross;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using Pohoda.Core.Constants;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Services;
using Pohoda.Core.Services.BusyActionActivator;
using Pohoda.Core.Services.DebouncingDelay;
using Pohoda.Core.Services.SynchronizationChecker;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.DataModels.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Velsara.Common.Extensions;
using Pohoda.Core.Logging.Models;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels
{
    /// <summary>
    /// Base for the app's screens. Initialization is deferred until both Prepare and the view
    /// creation have happened, and it runs only once per instance.
    /// </summary>
    public abstract class ViewModelBase<TInitParameter> : MvxViewModel<TInitParameter>, IViewModel, IBusyActionSupportViewModel, IProgressIndicatorViewModel, IAfterViewAppearedRegistrar
        where TInitParameter : class, new()
    {
        #region Fields

        public Action HideKeyboardAction;

        /// <summary>
        /// Set under syncRoot in Initialize, so concurrent Initialize calls run InitializeAsync at
        /// most once.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// Stays false until HandleDataInitializationAfterViewIsCreated runs. Until then every
        /// Initialize call returns without loading data.
        /// </summary>
        private bool isViewCreated = false;

        /// <summary>
        /// Actions registered before the view appeared. They are drained in FIFO order by
        /// ViewAppearedAsync.
        /// </summary>
        private readonly Queue<Func<Task>> registeredEventAfterViewAppearedQueue = new Queue<Func<Task>>();

        /// <summary>
        /// Actions registered before initialization finished. They are drained in FIFO order right
        /// after InitializeAsync completes.
        /// </summary>
        private readonly Queue<Func<Task>> registeredEventAfterInitializedQueue = new Queue<Func<Task>>();

        private readonly object syncRoot = new object();

        private IMvxMessenger messenger;

        private IUserInteractionService userInteractionService;

        private IMvxNavigationService navigationService;

        private LocalizedIconNames localizedIconNames;

        /// <summary>
        /// Never assigned after construction, so it stays false and Dispose(true) runs OnDisposed
        /// on every call.
        /// </summary>
        private readonly bool isDisposed;
        private readonly List<ProgressItem> progressItems;
        private bool isBusyActionRunning;
        private IBusyActionActivatorService busyActionActivatorService;
        private string loadingText;

        private IDebouncingDelayService debouncingDelayService;

        #endregion

        #region Properties

        protected bool IsDisplayed { get; private set; }

        /// <summary>
        /// Resolved lazily on first use, so the IoC container only needs to be ready when a member
        /// first touches it.
        /// </summary>
        protected IMvxMessenger Messenger => messenger ?? (messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>());

        protected IUserInteractionService UserInteractionService =>
            userInteractionService ?? (userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>());

        protected IMvxNavigationService NavigationService =>
            navigationService ?? (navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>());

        public LocalizedIconNames LocalizedIconNames => localizedIconNames ?? (localizedIconNames = Mvx.IoCProvider.Resolve<LocalizedIconNames>());

        /// <summary>
        /// WHEN YOU OVERRIDE THIS PROPERTY PLEASE ALSO OVERRIDE <see cref="CurrentApplicationPositionId" />
        /// </summary>
        protected virtual bool IsCurrentStatePersistingRequired => false;

        /// <summary>
        /// WHEN YOU OVERRIDE THIS PROPERTY PLEASE ALSO OVERRIDE <see cref="IsCurrentStatePersistingRequired" />
        /// </summary>
        protected virtual AgendaTypeEnum CurrentApplicationPositionId => AgendaTypeEnum.Unknown;

        public TInitParameter InitParameters { get; protected set; }

        object IViewModel.InitParameters
        {
            get => InitParameters;
            set
            {
                // A null value also fails the pattern test, and value.GetType() then throws
                // NullReferenceException instead of ArgumentException.
                if (!(value is TInitParameter initParameters))
                {
                    throw new ArgumentException(
                        $"Invalid parameter type: {value.GetType().FullName}. Expected type: {typeof(TInitParameter).FullName}");
                }
                InitParameters = initParameters;
            }
        }

        public string this[string key] => SharedStrings.ResourceManager.GetString(key);

        #endregion

        protected ViewModelBase() : base()
        {
            progressItems = new List<ProgressItem>();
        }

        /// <summary>
        /// Use in a using block. The flag is set for the duration and reset on dispose, so
        /// HandleSyncManagerErrorEvent shows nothing meanwhile. The reset does not restore an
        /// earlier true value.
        /// </summary>
        public UsingBlockExecutionHandler DoWithIsSyncErrorHandledEnabled()
        {
            IsSyncErrorHandled = true;
            return new UsingBlockExecutionHandler(() => IsSyncErrorHandled = false);
        }

        void IViewModel.Prepare(object parameters)
        {
            if (!(parameters is TInitParameter viewModelParameters))
                throw new Exception("Unsupported type of initialization parameters");

            Prepare(viewModelParameters);
        }

        #region Initialization

        /// <summary>
        /// Call this Prepare method need when using view model like <see cref="INavigationService"/> or custom navigation 
        /// </summary>
        public sealed override void Prepare()
        {
            base.Prepare();
            PrepareWithoutNavigationParameters();
        }

        protected virtual void PrepareWithoutNavigationParameters()
        {
        }

        /// <summary>
        /// Also subscribes message handlers. ViewAppearing subscribes again, so overrides must
        /// tolerate repeated calls.
        /// </summary>
        public override void Prepare(TInitParameter parameters)
        {
            InitParameters = parameters;
            SubscribeMessageHandlers();
        }

        /// <summary>
        /// When the view is loaded on the Android platform, the viewmodel is prepared during its creation. But because the view gets created later
        /// it is possible that some logic of Viewmodel's Initialize method (which is called when the prepration is finished) fails 
        /// because of not existed binding context which is needed by the view manipulation.
        /// This method should be called after the binding context is set to ensure that Initialize method is called after the view was set.
        /// </summary>
        /// <remarks>
        /// <see cref="ViewModelLoader"/>
        /// </remarks>
        public async void HandleDataInitializationAfterViewIsCreated()
        {
            lock (syncRoot)
            {
                //It is very important to call Initialize method! 
                //If there are some arguments passed as Prepare method parameteres, Initialization fails
                //It is not called in Prepare method because Initialization cannot happen before view is created 
                isViewCreated = true;
            }

            // Called even if the framework already called Initialize earlier. The isInitialized
            // flag makes the second call a no-op.
            await Initialize();
        }

        /// <summary>
        /// Gets called after navigation view method is over, view is initially loaded
        /// </summary>
        public sealed override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                lock (syncRoot)
                {
                    /*
                     *  On Android the viewmodel get created before the view is created
                     *  By default during the viewmodel initialization several actions are performed that are related to the ui
                        *  - Actions from Initialize() method itself (except tasks)
                        *  - Actions from tasks called in Initialize() before another task serving data to ui
                        * 
                     *  (when calling dotnet asynchrnous method we can't relay on the moment it will process "sync" actions => 
                     *  even if the tasks are synchrnous, we can't assume they are processed in each case before the view is created)
                     * 
                     *  The result is exception from internal android frameworks "Can't create handler problems"
                     *
                     *  To handle this situation is needed that the viewmodel called to load data for the viewmodel in another moment
                     *  for the sake of guarantied presence of the view. Normally the Initialize() method is called automatically
                     *  HandleDataInitialization() method is created to handle this situation where the Initialization is called manually 
                     *  
                     *  Normally it exists an option to set the viewmodel prepration method to the moment when the view is created,
                     *  but because there is missing an option for the view to handle its creation. (the fill view creation isn't processed 
                     *  by the viewmodel - it surely will be added later when it will be needed by the views)
                     *
                     *  Thus it is decided to handle this situation on the viewmodel side
                     */

                    if (!isViewCreated)
                    {
                        return;
                    }

                    if (isInitialized)
                    {
                        return;
                    }

                    isInitialized = true;
                }

                // Runs outside the lock, so the flag is already true while loading. A failure here
                // is not retried on the next call.
                await InitializeAsync();
                // Runs only when InitializeAsync succeeds. If it throws, the queued actions stay
                // queued and never run.
                await ProcessRegisteredEventsQueue(registeredEventAfterInitializedQueue);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.{nameof(Initialize)}"));

                // Loading failures are shown to the user instead of propagating. The detail button
                // shows only the top-level exception message.
                UserInteractionService.ShowDecisionAlert(string.Empty,
                    SharedStrings.ErrorLoadingData,
                    new DialogChoice()
                    {
                        ButtonAction = async () =>
                            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ExceptionDetail, e.Message),
                        ButtonText = SharedStrings.ExceptionDetail,
                        Duration = AlertMessageEventArgs.MessageLength.Infinite
                    });
            }
        }

        protected virtual Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        #endregion Initialization

        #region View Appearance

        /// <summary>
        /// https://www.mvvmcross.com/documentation/advanced/views-with-presenters?scroll=4261
        /// https://www.mvvmcross.com/documentation/advanced/view-life-cycle?scroll=2939
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            SubscribeMessageHandlers();
        }

        /// <summary>
        /// async void: an exception from ViewAppearedAsync is not observed by the framework.
        /// </summary>
        public sealed override async void ViewAppeared()
        {
            base.ViewAppeared();
            await ViewAppearedAsync();
        }

        protected virtual async Task ViewAppearedAsync()
        {
            // Set before draining the queue, so actions registered during draining run immediately
            // instead of being enqueued.
            IsDisplayed = true;
            OnIsDisplayedChanged();
            await ProcessRegisteredEventsQueue(registeredEventAfterViewAppearedQueue);
        }

        public override void ViewDisappeared()
        {
            IsDisplayed = false;
            OnIsDisplayedChanged();

            base.ViewDisappeared();
        }

        public Task RegisterEventForProcessingAfterViewInitialized(Action action)
        {
            return RegisterEventForProcessingAfterViewInitialized(() =>
                Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(action));
        }

        public Task RegisterEventForProcessingAfterViewInitialized(Func<Task> action)
        {
            // The flag is read without syncRoot. A registration racing with Initialize can run
            // immediately or be enqueued after the queue was drained, and then it never runs.
            return RegisterEventForProcessing(action, isInitialized, registeredEventAfterInitializedQueue);
        }

        public Task RegisterEventForProcessingAfterViewAppeared(Action action)
        {
            return RegisterEventForProcessingAfterViewAppeared(() =>
                Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(action));
        }

        public Task RegisterEventForProcessingAfterViewAppeared(Func<Task> action)
        {
            return RegisterEventForProcessing(action, IsDisplayed, registeredEventAfterViewAppearedQueue);
        }

        private async Task ProcessRegisteredEventsQueue(Queue<Func<Task>> queue)
        {
            // A null entry ends processing and leaves any later entries in the queue.
            while (queue.Count > 0)
            {
                var action = queue.Dequeue();
                if (action == null)
                {
                    break;
                }

                await action();
            }
        }

        private static async Task RegisterEventForProcessing(Func<Task> action, bool shouldProcessNow, Queue<Func<Task>> queue)
        {
            // When the state is already reached, the action runs inline and the returned task
            // completes with it. Otherwise the returned task completes right away and the action
            // is deferred.
            if (shouldProcessNow)
            {
                await action();
                return;
            }
            queue.Enqueue(action);
        }

        /// <summary>
        /// Use in a using block. It restores the previous ViewContext on dispose, so nested calls
        /// unwind correctly only when they are disposed in reverse order.
        /// </summary>
        public UsingBlockExecutionHandler DoWithViewContext(object viewContext)
        {
            var originalViewContext = ViewContext;
            ViewContext = viewContext;

            return new UsingBlockExecutionHandler(() => ViewContext = originalViewContext);
        }

        protected virtual void OnIsDisplayedChanged()
        {
        }

        #endregion View Appearance

        #region Message Handling

        protected virtual void SubscribeMessageHandlers()
        {
        }

        protected virtual void UnsubscribeMessageHandlers()
        {
        }

        #endregion Message Handling

        #region Viewmodel state persistence / restoration

        /// <summary>
        /// BackupState failures are logged and swallowed. The base state is saved before the
        /// override, so it is kept even if the override throws.
        /// </summary>
        protected sealed override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            //C napojeni na metodu BackupState je potreba pocitat. Ten nikdy nemusel v anroidu probehnout, pokud backupovana aktivita zustala figurovat
            //v backstacku aplikace, i kdyz treba za jinou aktivitou. A tato base trida je od ctecky, instalace i nastaveni.
            //Proto zde zachytavame v ramci moznosti try-catch vyjimky, aby nedochazelo 
            try
            {
                BackupState(bundle);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().FullName}.{nameof(SaveStateToBundle)}"));
            }
        }

        public void BackupState()
        {
            //zde stejna situace jako pro SaveStateToBundle
            try
            {
                // Backs up into a throwaway bundle, so only side effects of the override persist.
                BackupState(new MvxBundle());
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().FullName}.{nameof(BackupState)}"));
            }
        }

        protected virtual void BackupState(IMvxBundle bundle)
        {
        }

        /// <summary>
        /// Restore failures are logged and swallowed, so a bad bundle yields default state instead
        /// of a crash.
        /// </summary>
        protected sealed override void ReloadFromBundle(IMvxBundle bundle)
        {
            base.ReloadFromBundle(bundle);

            try
            {
                RestoreState(bundle);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().FullName}.{nameof(ReloadFromBundle)}"));
            }
        }

        protected virtual void RestoreState(IMvxBundle bundle)
        {
        }

        #endregion Viewmodel state persistence / restoration

        #region Navigation

        /// <summary>
        /// async void wrappers: navigation errors are already logged inside the awaited methods, so
        /// nothing surfaces here.
        /// </summary>
        protected async void NavigateTo<TViewModel>() where TViewModel : IMvxViewModel<NavigationParentItemDetail>
        {
            await NavigateToAsync<TViewModel>();
        }

        public async void NavigateTo<TViewModel>(TInitParameter parameters) where TViewModel : IMvxViewModel<TInitParameter>
        {
            await NavigateToAsync<TViewModel>(parameters);
        }

        public async void NavigateTo<TViewModel, TParameters>(TParameters parameters)
            where TViewModel : IMvxViewModel<TParameters>
            where TParameters : class
        {
            await NavigateToAsync<TViewModel, TParameters>(parameters);
        }

        protected async Task NavigateToAsync<TViewModel>() where TViewModel : IMvxViewModel<NavigationParentItemDetail>
        {
            try
            {
                // Navigates with an empty NavigationParentItemDetail. Failures are logged only, so
                // the caller cannot tell whether navigation happened.
                await NavigationService.Navigate<TViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.{nameof(NavigateToAsync)}"));
            }
        }

        public async Task NavigateToAsync<TViewModel>(TInitParameter parameters) where TViewModel : IMvxViewModel<TInitParameter>
        {
            try
            {
                await NavigationService.Navigate<TViewModel, TInitParameter>(parameters);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.{nameof(NavigateToAsync)}"));
            }
        }

        public async Task NavigateToAsync(Type typeViewModel, TInitParameter parameters)
        {
            try
            {
                await NavigationService.Navigate<TInitParameter>(typeViewModel, parameters);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.{nameof(NavigateToAsync)}"));
            }
        }

        public async Task NavigateTo<TViewModel>(NavigationParentItemDetail parameters)
            where TViewModel : IMvxViewModel<NavigationParentItemDetail>
        {
            try
            {
                await NavigationService.Navigate<TViewModel, NavigationParentItemDetail>(parameters);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.{nameof(NavigateToAsync)}"));
            }
        }

        protected async Task NavigateToAsync<TViewModel, TParameters>(TParameters parameters)
            where TViewModel : IMvxViewModel<TParameters>
            where TParameters : class
        {
            try
            {
                await NavigationService.Navigate<TViewModel, TParameters>(parameters);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.{nameof(NavigateToAsync)}"));
            }
        }

        #endregion

        #region IPageViewModel

        /// <summary>
        /// Items behave as a stack of labels. The newest text is shown, and the busy action starts
        /// only when none is running.
        /// </summary>
        public void EnqueueProgressItem(ProgressItem item)
        {
            lock (progressItems)
            {
                // Decided from IsBusyActionRunning rather than the list count. Whatever the
                // activator service does to that property controls whether StartBusyAction is
                // called again.
                if (!IsBusyActionRunning)
                {
                    BusyActionActivatorService.StartBusyAction();
                }

                LoadingText = item.Text;
                progressItems.Add(item);
            }
        }

        public void UpdateProgressItemText(Guid progressItemId, string message)
        {
            lock (progressItems)
            {
                // Changing a non-top item updates only its stored text. The visible label changes
                // only when the item is the newest one.
                var item = progressItems.FirstOrDefault(x => x.Id == progressItemId);
                var lastItem = progressItems.LastOrDefault();
                if (item == null)
                {
                    return;
                }

                item.Text = message;
                if (item.Id == lastItem?.Id)
                {
                    LoadingText = message;
                }
            }
        }

        public void ClearProgressItem(Guid id)
        {
            lock (progressItems)
            {
                // An unknown id removes nothing. If the list was already empty, FinishBusyAction
                // is called again.
                progressItems.RemoveAll(i => i.Id == id);
                if (progressItems.Count == 0)
                {
                    BusyActionActivatorService.FinishBusyAction();
                    LoadingText = null;
                }
                else
                {
                    // After removal, the label falls back to the newest remaining item, for
                    // example from A, B, C with B removed, C's text.
                    var last = progressItems[progressItems.Count - 1];
                    LoadingText = last.Text;
                }
            }
        }

        /// <summary>
        /// should react after navigating back from the current viewmodel
        /// after this method call, viewmodel can't be used (which means opened for UI interraction)
        /// </summary>
        public virtual void OnClosed()
        {
            // Marks the instance closed and unsubscribes. The view model must not be reused
            // afterwards.
            IsClosed = true;
            Dispose();
        }

        public bool IsBusyActionRunning
        {
            get => isBusyActionRunning;
            set
            {
                if (isBusyActionRunning == value)
                {
                    return;
                }

                isBusyActionRunning = value;
                RaisePropertyChanged(nameof(IsBusyActionRunning));
            }
        }

        protected IBusyActionActivatorService BusyActionActivatorService => busyActionActivatorService ??
                                                                            (busyActionActivatorService = Mvx.IoCProvider.Resolve<IBusyActionActivatorService>().WithViewModel(this));
        public string LoadingText
        {
            get => loadingText;
            set
            {
                if (loadingText == value)
                {
                    return;
                }

                loadingText = value;
                RaisePropertyChanged(nameof(LoadingText));
            }
        }

        #endregion

        #region IBasePage

        public virtual bool IsBusy
        {
            // Reflects the global sync state. The setter ignores assignments so the bindings keep
            // working.
            get { return SyncManager.Instance.IsBusy; }
            set { }
        }

        public bool IsClosed { get; protected set; }

        /// <summary>
        /// Tohle se prepisuje v derived tridach napr. pro nastaveni titulku pro stranku
        /// </summary>
        public virtual string Title => string.Empty;

        public object ViewContext { get; set; }

        #endregion IBasePage

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path unsubscribes. The finalizer path does nothing, because
        /// other managed objects may already be finalized.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (!isDisposing)
            {
                return;
            }

            OnDisposed();
        }

        protected virtual void OnDisposed()
        {
            UnsubscribeMessageHandlers();
        }

        // This finalizer will run only if the Dispose method does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide finalizer in types derived from this class.
        ~ViewModelBase()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(disposing: false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion Dispose

        #region MvxNotifyPropertyChanged

        /// <summary>
        /// OnPropertyChanged runs after the base notification has completed, so subclass hooks see
        /// the change already published.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            await base.RaisePropertyChanged(changedArgs);

            OnPropertyChanged(changedArgs);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
        }

        #endregion MvxNotifyPropertyChanged

        #region SwitchBetweenViews

        public virtual void NotifyHideKeyboard()
        {
            HideKeyboardAction?.Invoke();
        }

        #endregion

        public void CloseSelf()
        {
            // Calls OnClosed without waiting for Close, so the instance is disposed even if the
            // close is still pending or fails.
            NavigationService.Close(this);

            OnClosed();
        }

        public ViewModelProgressIndicatorHandler DoWithProgressIndicator(string message = null)
        {
            var handler = new ViewModelProgressIndicatorHandler(this);

            // Without a message the handler is returned without showing anything. The caller can
            // show it later.
            if (message == null) return handler;

            handler.Show(message);
            return handler;
        }

        #region Error Handling

        /// <summary>
        /// Reports a failed sync once across all listeners. A listener that handles it sets
        /// IsHandled, and the others then skip it.
        /// </summary>
        protected void HandleSyncManagerErrorEvent(SyncManagerPropertyChanged args)
        {
            SyncManager syncManager = SyncManager.Instance;

            // Shows nothing for non-status changes, offline failures, errors already handled, a
            // hidden screen, or while suppressed by this view model or the sync manager.
            if (!args.Property.Equals(nameof(SyncManager.Status)) ||
                syncManager.Status != SyncManager.SyncStatus.Failed ||
                syncManager.ErrorType == SyncErrorTypeEnum.NoInternetConnection ||
                args.IsHandled ||
                !IsDisplayed ||
                IsSyncErrorHandled ||
                //Hide sync error messages if it's intended to repeat the data loading action via UI
                syncManager.IsSyncErrorMessageSuppressed)
            {
                return;
            }

            // Gathers the API message and the exception message and drops blank ones. The list
            // therefore has 0 to 2 entries.
            var errorMessageList = new[] { syncManager.ApiMessage, syncManager.Exception?.Message }
                .Create()
                .WhereNotNullOrWhitespace()
                .ToList();

            // A rights failure with a single message is marked handled without any alert.
            if (errorMessageList.Count == 1
                && syncManager.SyncErrorCode.GetValueOrDefault() == ErrorCode.NotEnoughRights)
            {
                args.IsHandled = true;
                return;
            }

            if (syncManager.ErrorType == SyncErrorTypeEnum.TaskCanceledException)
            {
                UserInteractionService.ShowToast(SharedStrings.SyncStopped);
                args.IsHandled = true;
                return;
            }

            if (errorMessageList.Count > 0)
            {
                // The headline differs by the presence of an exception. The detail joins both
                // messages one per line.
                var message = syncManager.Exception != null ? SharedStrings.SyncUnexpectedError : SharedStrings.SyncGeneralError;
                var detailedMessage = errorMessageList.JoinStringsWith(Environment.NewLine);

                UserInteractionService.ShowDecisionAlert(string.Empty,
                    message,
                    new DialogChoice()
                    {
                        ButtonAction = async () => await UserInteractionService.ShowAlertDialogAsync(
                            SharedStrings.ExceptionDetail,
                            detailedMessage),
                        ButtonText = SharedStrings.ExceptionDetail,
                        Duration = AlertMessageEventArgs.MessageLength.Infinite
                    });
            }
            else
            {
                // With no message text, only a generic alert is shown.
                UserInteractionService.ShowAlertAsync(SharedStrings.SyncGeneralError);
            }

            //we notify all that we handled the errors of the manager (be it alert or toast)
            args.IsHandled = true;
        }

        public bool IsSyncErrorHandled { get; set; }

        public bool CheckIfSynchronizationInProgress(string actionText)
        {
            return Mvx.IoCProvider.Resolve<ISynchronizationCheckerService>()
                .CheckIfSynchronizationInProgress(actionText);
        }

        protected IDebouncingDelayService DebouncingDelayService => debouncingDelayService ?? (debouncingDelayService =
            Mvx.IoCProvider.Resolve<IDebouncingDelayService>());

        #endregion
    }
}
