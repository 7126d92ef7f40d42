/*
 * Handles filtering for general list view models and keeps the filter models of the two transfer
 * agendas up to date. The show-and-use methods navigate to the agenda's filter screen and, on
 * confirmation, clear the current filter model and reload the list inside a busy action. The
 * update methods pick the transfer agenda type from the type of the top parent view model. They
 * then apply the caller's change to the cached filter model and store it through
 * IAgendaFilterService.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Providers;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using MvvmCross;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class FilterViewModelService : FilterViewModelServiceBase
    {
        /// <summary>
        /// Async void wrapper for lists whose init parameter is exactly NavigationParentItemDetail;
        /// the caller cannot await its completion or observe its exceptions.
        /// </summary>
        public async void ShowAndUseFilter<TEntity>(
            GeneralListViewModelBase<TEntity, NavigationParentItemDetail> generalListViewModel)
            where TEntity : IGuidSupport
        {
            await ShowAndUseFilterAsync(generalListViewModel);
        }

        public async Task ShowAndUseFilterAsync<TEntity, TInitParameter>(
            GeneralListViewModelBase<TEntity, TInitParameter> generalListViewModel)
            where TEntity : IGuidSupport
            where TInitParameter : NavigationParentItemDetail, new()
        {
            // Same flow as the child-list service: the agenda type comes from the list's runtime
            // type, then the matching filter view model is opened. ConfigureAwait(false) lets the
            // reload continue off the original context.
            var commonResult = (await NavigationService
                .Navigate<CommonOperationResult>(FilterAgendaTypeResolver
                    .GetAgendaFilterViewModelTypeByAgendaType(GetAgendaType(generalListViewModel.GetType())))
                .ConfigureAwait(false));

            // Only an explicit IsOk of true triggers the reload.
            bool? isFilterTaken = commonResult?.IsOk;
            if (isFilterTaken.HasValue && isFilterTaken.Value)
            {
                await UseFilterAsync(generalListViewModel);
            }
        }

        public async Task UseFilterAsync<TEntity, TInitParameter>(
            GeneralListViewModelBase<TEntity, TInitParameter> generalListViewModel)
            where TEntity : IGuidSupport
            where TInitParameter : NavigationParentItemDetail, new()
        {
            (generalListViewModel as IFilterableViewModel)?.ClearCurrentFilterModel();
            // Unlike the child-list variant, the reload here is awaited and runs inside the list's
            // busy action.
            await generalListViewModel.LoadListWithBusyActionAsync();
        }

        /// <summary>
        /// Overload for filterable lists; it calls ClearCurrentFilterModel directly because the
        /// type already provides it, with no interface cast.
        /// </summary>
        public async Task UseFilterAsync<TEntity, TFilterModel, TInitParameter>(FilterableListViewModelBase<TEntity, TFilterModel, TInitParameter> generalListViewModel)
            where TEntity : SyncableEntityBase, new()
            where TFilterModel : AgendaFilterModelBase
            where TInitParameter : NavigationParentItemDetail, new()
        {
            generalListViewModel.ClearCurrentFilterModel();
            await generalListViewModel.LoadListWithBusyActionAsync();
        }

        /// <summary>
        /// Starts from the default filter for the agenda type but keeps the stocked item template
        /// and warehouse sections of the previous model, so only the other sections are reset. The
        /// stocked section is forced active on the previous model before it is carried over.
        /// </summary>
        public ItemTemplateTransferAgendaFilterModel ResetItemTemplateTransferAgendaFilter(FilterAgendaTypeEnum agendaType, ItemTemplateTransferAgendaFilterModel itemTemplateTransferAgendaFilterModelPrevious)
        {
            var defaultFilterModel = Mvx.IoCProvider.Resolve<ItemTemplateTransferAgendaFilterProvider>().CreateDefaultFilter(agendaType);
            itemTemplateTransferAgendaFilterModelPrevious.StockedItemTemplateFilterSectionModel.IsActive = true;
            // The section objects are assigned by reference, so the previous model and the
            // returned model share them, and later edits affect both.
            defaultFilterModel.StockedItemTemplateFilterSectionModel = itemTemplateTransferAgendaFilterModelPrevious.StockedItemTemplateFilterSectionModel;
            defaultFilterModel.WarehouseFilterSectionModel = itemTemplateTransferAgendaFilterModelPrevious.WarehouseFilterSectionModel;
            // The filter status is recomputed after the kept sections have been swapped in.
            defaultFilterModel.SetAgendaFilterStatus();

            return defaultFilterModel;
        }

        public async Task UpdateItemTemplateTransferAgendaFilterModelByParentViewModelType(Action<ItemTemplateTransferAgendaFilterModel> updateAction)
        {
            // Requires a top parent view model; if it is null, the GetType call throws.
            Type parentViewModelType = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel().GetType();
            FilterAgendaTypeEnum agendaType = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().GetItemTemplateTransferAgendaTypeByParentViewModelType(parentViewModelType);
            await UpdateFilterModelByAction(agendaType, updateAction);
        }

        public async Task UpdateRegistrationNumberTransferAgendaFilterModelByParentViewModelType(Action<RegistrationNumberTransferAgendaFilterModel> updateAction)
        {
            Type parentViewModelType = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel().GetType();
            // Uses the resolver's TryGet variant for registration number transfers, unlike the
            // item template method above.
            FilterAgendaTypeEnum agendaType = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().TryGetRegistrationNumberTransferAgendaTypeByParentViewModelType(parentViewModelType);
            await UpdateFilterModelByAction(agendaType, updateAction);
        }

        /// <summary>
        /// Applies the action to the model returned by the agenda filter cache and then stores that
        /// model. The store happens only after the action returns, so an exception in the action
        /// skips it.
        /// </summary>
        public async Task UpdateFilterModelByAction<TFilterModel>(FilterAgendaTypeEnum filterAgendaType, Action<TFilterModel> updateAction)
            where TFilterModel : IAgendaFilterModel
        {
            var filterModel = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<TFilterModel>(filterAgendaType);
            updateAction(filterModel);

            await Mvx.IoCProvider.Resolve<IAgendaFilterService<TFilterModel>>()
                .InsertOrUpdateAgendaFilter(filterModel, filterAgendaType);
        }
    }
}
