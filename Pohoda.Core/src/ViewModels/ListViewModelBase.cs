/*
 * Base view model for a top-level entity list; it registers itself with RootViewModel on
 * construction and loads from the first record when initialized. Selecting an item and creating a
 * new one both end in the subclass's NavigateToDetail, but creation first passes a user rights
 * check and a synchronization-in-progress check. Sync manager and company change messages are
 * subscribed in SubscribeMessageHandlers and released in UnsubscribeMessageHandlers, which pair up
 * so handlers can be attached again later.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels
{
    public abstract class ListViewModelBase<TEntity, TInitParameter> : GeneralListViewModelBase<TEntity, TInitParameter>
        where TEntity : DataMemberWithGuid, new()
        where TInitParameter : NavigationParentItemDetail, new()
    {
        /// <summary>
        /// Resolves the singleton on every access instead of caching it in a field.
        /// </summary>
        protected SyncManager SyncManager => SyncManager.Instance;

        public override ICommand ItemSelected
        {
            get
            {
                // Null selections are ignored; otherwise the detail opens editable or read-only as
                // EstimateIsEntityEditable decides, which defaults to true.
                return new MvxAsyncCommand<TEntity>(async item =>
                {
                    if (item == null)
                    {
                        return;
                    }

                    await NavigateToDetail(item, EstimateIsEntityEditable(item));
                });
            }
        }

        public virtual IMvxAsyncCommand CreateNewCommand
        {
            get
            {
                return new MvxAsyncCommand(async() =>
                    {
                        // The rights check runs inside the view model context scope, which is
                        // disposed before the sync check and navigation.
                        using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(this))
                        {
                            var userCompanyRightsCheck = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
                            if(!await userCompanyRightsCheck.CanAddNewEntity<TEntity>(1))return;
                        }

                        if (CheckIfSynchronizationInProgress("NewEntityAction"))
                        {
                            return;
                        }

                        // No entity is passed (default(TEntity)), and a new entity is always
                        // opened editable.
                        await NavigateToDetail(default(TEntity), true);
                    });
            }
        }

        protected virtual bool EstimateIsEntityEditable(TEntity entity)
        {
            return true;
        }

        protected abstract System.Threading.Tasks.Task NavigateToDetail(TEntity entity, bool editable = true);

        protected ListViewModelBase()
        {
            RootViewModel.AddModelReference<TEntity, TInitParameter>(this);
        }

        protected override async System.Threading.Tasks.Task InitializeAsync()
        {
            await base.InitializeAsync();
            await ReloadStartAsync();
        }

        private async System.Threading.Tasks.Task ReloadStartAsync()
        {
            // Resetting Skip makes the load start at the first record rather than continue from an
            // earlier paging offset.
            Skip = 0;
            await LoadListAsync();
        }

        protected virtual void OnCompanyChanged(CompanyChanged message)
        {
        }

        private MvxSubscriptionToken onSyncManagerPropertyChangedSubscriptionToken;

        /// <summary>
        /// Every sync manager change goes to the error handler first; only an IsBusy change
        /// re-raises this view model's IsBusy.
        /// </summary>
        private void OnSyncManagerPropertyChanged(SyncManagerPropertyChanged message)
        {
            HandleSyncManagerErrorEvent(message);

            if (message.Property.Equals("IsBusy"))
            {
                RaisePropertyChanged(() => IsBusy);
            }
        }

        private MvxSubscriptionToken onCompanyChangedSubscriptionToken;

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // Null checks keep repeated subscribe calls from registering duplicate handlers.
            if (onSyncManagerPropertyChangedSubscriptionToken == null)
            {
                onSyncManagerPropertyChangedSubscriptionToken = Messenger.Subscribe<SyncManagerPropertyChanged>(OnSyncManagerPropertyChanged);
            }

            if (onCompanyChangedSubscriptionToken == null)
            {
                onCompanyChangedSubscriptionToken = Messenger.Subscribe<CompanyChanged>(OnCompanyChanged);
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();

            // Tokens are nulled after disposal so a later SubscribeMessageHandlers call subscribes
            // again.
            onSyncManagerPropertyChangedSubscriptionToken?.Dispose();
            onSyncManagerPropertyChangedSubscriptionToken = null;

            onCompanyChangedSubscriptionToken?.Dispose();
            onCompanyChangedSubscriptionToken = null;
        }
    }
}
