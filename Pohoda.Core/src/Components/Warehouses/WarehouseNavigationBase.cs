/*
 * Lets a user move through a warehouse hierarchy and stores the chosen warehouse in the cached
 * agenda filter for the subclass's agenda type. The path is kept as a stack whose top is
 * SelectedWarehouse: choosing a warehouse pushes it, going back pops, and the root command clears
 * everything. After each move the filter's selected id and its list of descendant warehouse ids
 * are refreshed, the filter is saved, and a WarehouseChangedMessage is published. Initialize
 * rebuilds the stack from a saved filter id through StorageService, and company changes or
 * warehouse rights changes reset that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Util;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.Components.Warehouses
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class WarehouseNavigationBase<TFilterModel>
        : MvxNotifyPropertyChanged, IWarehouseNavigation<TFilterModel>
        where TFilterModel : class, IWarehouseNavigationSupportAgendaFilterModel
    {
        /// <summary>
        /// The "D" format gives hyphenated Guid strings, which are the form stored in
        /// WarehouseWithFollowingNodes.
        /// </summary>
        private const string GuidFormat = "D";

        private MvxSubscriptionToken onCompanyChangedSubscriptionToken;
        private MvxSubscriptionToken onWarehouseRightsChangedSubscriptionToken;

        private IMvxMessenger messenger;
        private IAgendaFilterService<TFilterModel> filterService;

        private WarehouseHolder selectedWarehouse;
        private WarehouseHolder previousWarehouse;

        private StorageService storageService;

        protected abstract FilterAgendaTypeEnum AgendaType { get; }

        /// <summary>
        /// Looked up in the filter cache on every access, so each read uses the cached model for
        /// the current AgendaType.
        /// </summary>
        private TFilterModel FilterModel =>
            Mvx.IoCProvider.Resolve<IAgendaFilterCache>()
                .GetCachedAgendaFilterByAgendaType<TFilterModel>(AgendaType);

        private IMvxMessenger Messenger => messenger ??= Mvx.IoCProvider.Resolve<IMvxMessenger>();

        private IAgendaFilterService<TFilterModel> FilterService =>
            filterService ??= Mvx.IoCProvider.Resolve<IAgendaFilterService<TFilterModel>>();

        /// <summary>
        /// Each get builds a new command. It clears the in-memory path and the filter's selection
        /// and descendant list, then saves and notifies.
        /// </summary>
        public IMvxAsyncCommand ShowRootWarehouse
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                    {
                        ResetState();

                        FilterModel.WarehouseFilterSectionModel.SelectedWarehouseId = null;
                        FilterModel.WarehouseFilterSectionModel.WarehouseWithFollowingNodes.Clear();

                        await SaveAndUseFilter();
                    });
            }
        }

        /// <summary>
        /// Holds the path being browsed; the top entry is the selected warehouse, and the count
        /// drives the ShouldShow flags.
        /// </summary>
        private Stack<WarehouseHolder> Warehouses { get; } = new();

        public WarehouseHolder SelectedWarehouse
        {
            get => selectedWarehouse;
            private set
            {
                if (selectedWarehouse == value)
                {
                    return;
                }

                selectedWarehouse = value;
                RaisePropertyChanged(nameof(SelectedWarehouse));
                // The ShouldShow flags also depend on the stack count, but they are only re-raised
                // when the selection itself changes.
                RaisePropertyChanged(nameof(ShouldShowWarehouseNavigation));
                RaisePropertyChanged(nameof(ShouldShowMorePreviousWarehouses));
                RaisePropertyChanged(nameof(ShouldShowPreviousWarehouse));
                RaisePropertyChanged(nameof(ShouldShowSelectedWarehouse));
            }
        }

        public IMvxAsyncCommand<WarehouseHolder> SetSelectedWarehouse
        {
            get
            {
                return new MvxAsyncCommand<WarehouseHolder>(async (item) =>
                    {
                        // The order matters: the item is pushed and selected first, so that
                        // SelectPreviousWarehouse sees the new count and reads the new ParentId,
                        // and saving comes last so the filter holds the new id and descendants.
                        Warehouses.Push(item);

                        SelectedWarehouse = item;

                        await SetValuesToFilterModel(item.Guid);
                        await SelectPreviousWarehouse();

                        await SaveAndUseFilter();
                    });
            }
        }

        public WarehouseHolder PreviousWarehouse
        {
            get => previousWarehouse;
            private set
            {
                if (previousWarehouse == value)
                {
                    return;
                }

                previousWarehouse = value;
                RaisePropertyChanged(nameof(PreviousWarehouse));
            }
        }

        public IMvxAsyncCommand ShowPreviousWarehouse
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                    {
                        // Needs at least two entries: Stack.Pop and Peek throw
                        // InvalidOperationException on an empty stack. The UI offers this only
                        // when ShouldShowPreviousWarehouse is true, which means a count above one.
                        Warehouses.Pop();

                        SelectedWarehouse = Warehouses.Peek();

                        await SetValuesToFilterModel(SelectedWarehouse.Guid);
                        await SelectPreviousWarehouse();

                        await SaveAndUseFilter();
                    });
            }
        }

        public bool ShouldShowWarehouseNavigation => SelectedWarehouse != null;

        /// <summary>
        /// With one entry only the selected warehouse shows, with two the previous one also shows,
        /// and from three on the indicator for more previous warehouses shows too.
        /// </summary>
        public bool ShouldShowMorePreviousWarehouses => SelectedWarehouse != null && Warehouses.Count > 2;

        public bool ShouldShowPreviousWarehouse => SelectedWarehouse != null && Warehouses.Count > 1;

        public bool ShouldShowSelectedWarehouse => SelectedWarehouse != null && Warehouses.Count >= 1;

        private StorageService StorageService =>
            storageService ??= Mvx.IoCProvider.Resolve<StorageService>();

        /// <summary>
        /// Any exception is logged and not rethrown, so a failed load can leave a partly built
        /// stack.
        /// </summary>
        public virtual async Task Initialize()
        {
            try
            {
                if (onCompanyChangedSubscriptionToken == null)
                {
                    onCompanyChangedSubscriptionToken = Messenger.Subscribe<CompanyChanged>(
                        async _ => { await OnCompanyChanged(); });
                }

                if (onWarehouseRightsChangedSubscriptionToken == null)
                {
                    // A rights change runs the root command, which drops the selection and saves
                    // the cleared filter.
                    onWarehouseRightsChangedSubscriptionToken = Messenger.Subscribe<WarehouseRightsChangedMessage>(
                        async _ => { await ShowRootWarehouse.ExecuteAsync(); });
                }

                // Skipped when a path is already stacked or the filter has no selected warehouse;
                // the transfer subclasses never skip.
                if (SkipInitialization())
                {
                    return;
                }

                await SetPreviousNodes();
                await SetFollowingNodesIfNeeded();

                // After the rebuild, the top of the stack becomes the selection, or null when
                // nothing was found.
                SelectedWarehouse = Warehouses.Count > 0 ? Warehouses.Peek() : null;

                await SelectPreviousWarehouse();
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.Initialize"));
            }
        }

        public virtual bool SkipInitialization()
        {
            if (Warehouses.Count > 0)
            {
                return true;
            }

            return FilterModel.WarehouseFilterSectionModel.SelectedWarehouseId == null;
        }

        private async Task SetPreviousNodes()
        {
            if (FilterModel.WarehouseFilterSectionModel.SelectedWarehouseId == null)
            {
                return;
            }

            // Pushing from the last element to the first leaves element 0 on top. Example: a
            // returned list [C, B, A] is pushed as A, B, C, so C becomes SelectedWarehouse.
            var previousWarehouses = await StorageService.GetWarehouseWithParentNodesAsync(
                FilterModel.WarehouseFilterSectionModel.SelectedWarehouseId.GetValueOrDefault());

            for (var i = previousWarehouses.Count - 1; i >= 0; i--)
            {
                Warehouses.Push(previousWarehouses[i]);
            }
        }

        private async Task SetFollowingNodesIfNeeded()
        {
            if (FilterModel.WarehouseFilterSectionModel.SelectedWarehouseId == null)
            {
                return;
            }

            // Descendants are fetched only when the list is empty; SetValuesToFilterModel clears
            // it first, so every move refetches it.
            if (FilterModel.WarehouseFilterSectionModel.WarehouseWithFollowingNodes.Count == 0)
            {
                var followingWarehouses =
                    await StorageService.GetWarehouseWithDescendantNodesAsync(
                        FilterModel.WarehouseFilterSectionModel.SelectedWarehouseId.GetValueOrDefault());

                FilterModel.WarehouseFilterSectionModel.WarehouseWithFollowingNodes.AddRange(
                    followingWarehouses.Select(x => x.Guid.ToString(GuidFormat)));
            }
        }

        private async Task SelectPreviousWarehouse()
        {
            // With zero or one entries there is no previous warehouse; otherwise it is looked up
            // by the selected warehouse's ParentId instead of being read from the stack.
            PreviousWarehouse = Warehouses.Count <= 1
                ? null
                : await StorageService.GetPreviousNodeAsync(SelectedWarehouse.ParentId);
        }

        private async Task SaveAndUseFilter()
        {
            // The "G" format logs the agenda type as its enum name.
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("StoragePathUsed")
                .WithEventProperty("AgendaType", AgendaType.ToString("G")));

            // The filter is saved before the message goes out, so listeners that react to it read
            // the updated filter.
            await FilterService.InsertOrUpdateAgendaFilter(FilterModel, AgendaType);

            Messenger.Publish(new WarehouseChangedMessage(this));
        }

        private async Task SetValuesToFilterModel(Guid id)
        {
            FilterModel.WarehouseFilterSectionModel.SelectedWarehouseId = id;
            FilterModel.WarehouseFilterSectionModel.WarehouseWithFollowingNodes.Clear();

            await SetFollowingNodesIfNeeded();
        }

        private async Task OnCompanyChanged()
        {
            // Clearing the stack first means SkipInitialization depends only on the filter cached
            // for the new company.
            ResetState();

            await Initialize();
        }

        /// <summary>
        /// Resets only the in-memory path and the selection; the filter model and its saved state
        /// are left untouched.
        /// </summary>
        protected void ResetState()
        {
            Warehouses.Clear();

            SelectedWarehouse = null;
            PreviousWarehouse = null;
        }
    }
}
