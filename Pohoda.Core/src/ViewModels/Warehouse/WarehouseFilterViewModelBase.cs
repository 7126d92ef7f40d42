/*
 * Lets the user browse warehouses level by level for an agenda filter. The navigation state lives
 * in an IWarehouseNavigation resolved per filter model, and selecting an item runs that
 * navigation's command. Each WarehouseChangedMessage resets paging and reloads the children of the
 * currently selected warehouse. Initialization prepares the navigation before the base list
 * initialization runs. The view model yields a CommonOperationResult: Close returns Ok, while
 * destroying a finishing view cancels a result still pending.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.Components.Warehouses;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Util;
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.ViewModels.Warehouse
{
    public abstract class WarehouseFilterViewModelBase<TFilterModel>
        : GeneralListViewModelBase<WarehouseHolder, NavigationParentItemDetail>,
        IMvxViewModelResult<CommonOperationResult>
        where TFilterModel : IWarehouseNavigationSupportAgendaFilterModel
    {
        private MvxSubscriptionToken onWarehouseChangedMvxSubscriptionToken;
        /// <summary>
        /// Starts true, so the first load asks the storage service whether any warehouse exists.
        /// </summary>
        private bool emptyWarehouses = true;
        private IWarehouseNavigation<TFilterModel> warehouseNavigation;

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
        public IWarehouseNavigation<TFilterModel> WarehouseNavigation => warehouseNavigation
                                                     ?? (warehouseNavigation =
                                                          Mvx.IoCProvider.Resolve<IWarehouseNavigation<TFilterModel>>());
        public override System.Windows.Input.ICommand ItemSelected => WarehouseNavigation.SetSelectedWarehouse;
        public override string Title => SharedStrings.StoragePath;

        /// <summary>
        /// Distinguishes "no warehouses exist at all" from "this level is empty".
        /// </summary>
        public override string GridIsEmptyText => emptyWarehouses ? SharedStrings.EmptyWarehouses : SharedStrings.ConfirmWaherouseSelection;

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // The token check stops repeated subscribe calls from adding duplicate handlers.
            if (onWarehouseChangedMvxSubscriptionToken == null)
            {
                onWarehouseChangedMvxSubscriptionToken = Messenger.Subscribe<WarehouseChangedMessage>(async _ => await UseFilter());
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();
            onWarehouseChangedMvxSubscriptionToken?.Dispose();
            // Clearing the token lets a later SubscribeMessageHandlers subscribe again.
            onWarehouseChangedMvxSubscriptionToken = null;
        }

        private async Task UseFilter()
        {
            // Reloading from zero replaces the list rather than appending another page.
            Skip = 0;
            await LoadListAsync();
        }

        protected override async Task InitializeAsync()
        {
            await WarehouseNavigation.Initialize();
            await base.InitializeAsync();
        }

        protected override async Task LoadListAsync(int skip, CancellationToken cancelToken)
        {
            var storageService = Mvx.IoCProvider.Resolve<StorageService>();
            // Once any warehouse has been found, the flag stays false and existence is never
            // queried again.
            if (emptyWarehouses)
            {
                var hasWarehouses = await storageService.ExistAnyEntityAsync(cancelToken);
                emptyWarehouses = !hasWarehouses;
                await RaisePropertyChanged(nameof(GridIsEmptyText));
            }

            // Passes null as the parent id when no warehouse is selected yet.
            var warehouses = await storageService.GetFirstLevelNodesForParentIdAsync(WarehouseNavigation.SelectedWarehouse?.Guid, cancelToken);

            UpdateRecordListWithLoadedRecords(skip, warehouses);
            // A whole level arrives in one call, so paging stops after the first load.
            IsListFullyLoaded = true;
        }

        protected override bool CheckItemOrderChange(WarehouseHolder oldItem, WarehouseHolder newItem)
        {
            return false;
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Cancels the pending result before the base tears the view down.
            this.CancelCloseCompletionSourceWhenViewDestroyed(viewFinishing);
            base.ViewDestroy(viewFinishing);
        }

        public void Close()
        {
            NavigationService.Close(this,
                CommonOperationResult.Ok());
        }
    }
}
