/*
 * Lists item templates with text search, warehouse filtering and camera scanner support. Warehouse
 * navigation is initialised before the base list initialisation. A WarehouseChangedMessage
 * subscription clears and reapplies the current filter. It is dropped while the warehouse filter
 * page is open and restored afterwards. A non-blank search sets a flag that the next items change
 * uses to report the result count to the scanner service.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Pohoda.Core.Components.Warehouses;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.CameraScanner;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Warehouse;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    [RootViewModel]
    public class ItemTemplateListViewModel
        : FilterableListViewModelBase<ItemTemplate, ItemTemplateAgendaFilterModel, NavigationParentItemDetail>,
            ICameraScannerSupportViewModel
    {
        private ICameraScannerService cameraScannerService;

        /// <summary>
        /// Set only by a non-blank search and cleared by the first OnItemsChanged that finds Items
        /// present.
        /// </summary>
        private bool isSearchStarted;
        private MvxSubscriptionToken onWarehouseChangedMvxSubscriptionToken;
        private IWarehouseNavigation<ItemTemplateAgendaFilterModel> warehouseNavigation;

        public override string Title => SharedStrings.ItemTemplateListTitle;

        /// <summary>
        /// Hidden when there are no device settings.
        /// </summary>
        public bool IsShowCameraScannerButtonVisible => App.Session.DeviceSettings?.IsCameraScannerAllowed ?? false;

        public ICameraScannerService CameraScannerService =>
            this.cameraScannerService ??= Mvx.IoCProvider.Resolve<ICameraScannerService>();

        public IMvxAsyncCommand ShowCameraScannerCommand =>
            new MvxAsyncCommand(this.ShowCameraScanner);

        public IWarehouseNavigation<ItemTemplateAgendaFilterModel> WarehouseNavigation =>
            this.warehouseNavigation ??=
                Mvx.IoCProvider.Resolve<IWarehouseNavigation<ItemTemplateAgendaFilterModel>>();

        protected override async Task InitializeAsync()
        {
            await this.WarehouseNavigation.Initialize();
            await base.InitializeAsync();
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();
            this.SubscribeWarehouseChangedSubscriptionToken();
        }

        private void SubscribeWarehouseChangedSubscriptionToken()
        {
            // The token check keeps repeated subscribe calls from adding a second handler.
            if (this.onWarehouseChangedMvxSubscriptionToken != null)
            {
                return;
            }

            this.onWarehouseChangedMvxSubscriptionToken = this.Messenger
                .Subscribe<WarehouseChangedMessage>(async _ => await this.ClearAndUseCurrentFilter());
        }

        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();
            this.UnsubscribeWarehouseChangedSubscriptionToken();
        }

        private void UnsubscribeWarehouseChangedSubscriptionToken()
        {
            // Disposing the token ends the subscription, and nulling it lets the subscribe method
            // run again.
            this.onWarehouseChangedMvxSubscriptionToken?.Dispose();
            this.onWarehouseChangedMvxSubscriptionToken = null;
        }

        protected override bool CheckItemOrderChange(ItemTemplate oldItem, ItemTemplate newItem)
        {
            // Reports an order change only when the normalized name differs, matching the
            // name-based sort below.
            return !oldItem.NameNormalized.Equals(newItem.NameNormalized);
        }

        protected sealed override Task SearchFilterAsync(string searchedKeyword)
        {
            // The text section is activated even for an empty keyword, and the stored text is
            // normalized while the raw keyword goes to the base.
            this.FilterModel.SearchedTextFilterSectionModel.IsActive = true;
            this.FilterModel.SearchedTextFilterSectionModel.SearchedText = searchedKeyword.NormalizeForSearch();

            if (!searchedKeyword.IsNullOrWhiteSpace())
            {
                this.isSearchStarted = true;
            }

            return base.SearchFilterAsync(searchedKeyword);
        }

        protected override void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the first items change after a started search is handled, and it is skipped
            // while Items is null.
            if (!this.isSearchStarted || this.Items == null)
            {
                return;
            }

            // The flag is cleared before the handlers run, so later list updates do not repeat the
            // scanner feedback.
            this.isSearchStarted = false;

            if (this.Items.Count == 0)
            {
                // Exactly one of the three counts matches, e.g. two items call only the
                // multiple-items handler.
                this.CameraScannerService.HandleCameraScannerWhenNoItemFound<ItemTemplateListViewModel>(this);
            }

            if (this.Items.Count > 1)
            {
                this.CameraScannerService.HandleCameraScannerWhenMultipleItemsFound();
            }

            if (this.Items.Count == 1)
            {
                this.CameraScannerService.HandleCameraScannerWhenOneItemFound();
            }
        }

        protected override async Task ResortAsync()
        {
            // Re-running the search with an empty string does not set isSearchStarted, so a resort
            // gives no scanner feedback.
            await this.SearchFilterAsync(string.Empty);
        }

        protected override IEnumerable<ItemTemplate> SortItems(IEnumerable<ItemTemplate> itemsToSort)
        {
            return itemsToSort.OrderBy(x => x.Name);
        }

        public async void NavigateToWarehouse()
        {
            await this.NavigationService.Navigate<WarehouseListViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
        }

        public async void NavigateToWarehouseFilter()
        {
            // Unsubscribing first means a WarehouseChangedMessage sent while the filter page is
            // open does not reload the list. The list reloads only when the page returns an OK
            // result.
            this.UnsubscribeWarehouseChangedSubscriptionToken();
            var result = await this.NavigationService.Navigate<CommonOperationResult>(typeof(ItemTemplateWarehouseFilterViewModel));
            if (result?.IsOk == true)
            {
                await this.ClearAndUseCurrentFilter();
            }

            // Resubscribes whatever the result, including a null result.
            this.SubscribeWarehouseChangedSubscriptionToken();
        }

        public async Task ShowCameraScanner()
        {
            await this.CameraScannerService.ShowCameraScanner<ItemTemplateListViewModel>(this);
        }
    }
}
