/*
 * Lets a child list view model open its agenda filter screen and, when the user confirms, clear
 * the list's current filter model and reload the list. The agenda type comes from the list view
 * model's runtime type, through the resolver in FilterViewModelServiceBase, which also gives the
 * filter view model type to navigate to.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using MvvmCross;
using Velsara.Common.Util;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Services.ViewModelServices
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class FilterChildViewModelService : FilterViewModelServiceBase
    {
        /// <summary>
        /// Because this wrapper is async void, callers cannot await it or observe its exceptions;
        /// ShowAndUseFilterAsync does the actual work.
        /// </summary>
        public async void ShowAndUseFilter<TEntityViewModel, TDataMember, TItem, TInitParameter>(
            ListChildViewModelBase<TEntityViewModel, TDataMember, TItem, TInitParameter> listChildViewModel)
            where TEntityViewModel : EntityViewModelBase<TDataMember, TInitParameter>
            where TDataMember : DataMemberWithGuid, new()
            where TItem : IGuidSupport
            where TInitParameter : NavigationParentItemDetail, new()
        {
            await ShowAndUseFilterAsync(listChildViewModel);
        }

        public async Task ShowAndUseFilterAsync<TEntityViewMode, TDataMember, TItem, TInitParameter>(
            ListChildViewModelBase<TEntityViewMode, TDataMember, TItem, TInitParameter> listChildViewModel)
            where TEntityViewMode : EntityViewModelBase<TDataMember, TInitParameter>
            where TDataMember : DataMemberWithGuid, new()
            where TItem : IGuidSupport
            where TInitParameter : NavigationParentItemDetail, new()
        {
            // ConfigureAwait(false) lets the rest of the method, including the reload, continue
            // off the original synchronization context.
            var commonResult = (await NavigationService
                .Navigate<CommonOperationResult>(FilterAgendaTypeResolver
                    .GetAgendaFilterViewModelTypeByAgendaType(GetAgendaType(listChildViewModel.GetType())))
                .ConfigureAwait(false));

            // A null result, or one whose IsOk is false, leaves the list untouched.
            bool? isFilterTaken = commonResult?.IsOk;
            if (isFilterTaken.HasValue && isFilterTaken.Value)
            {
                await UseFilterAsync(listChildViewModel);
            }
        }

        public async Task UseFilterAsync<TEntityViewMode, TDataMember, TItem, TInitParameter>(
            ListChildViewModelBase<TEntityViewMode, TDataMember, TItem, TInitParameter> listChildViewModel)
            where TEntityViewMode : EntityViewModelBase<TDataMember, TInitParameter>
            where TDataMember : DataMemberWithGuid, new()
            where TItem : IGuidSupport
            where TInitParameter : NavigationParentItemDetail, new()
        {
            (listChildViewModel as IFilterableViewModel)?.ClearCurrentFilterModel();
            // View models that do not implement IFilterableViewModel skip the clear above and are
            // only reloaded. The reload runs with no cancellation token and is not awaited here.
            listChildViewModel.LoadList(CancellationToken.None);
        }
    }
}
