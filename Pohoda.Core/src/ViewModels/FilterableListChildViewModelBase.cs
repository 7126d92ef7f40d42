using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels
{
    public abstract class FilterableListChildViewModelBase<TEntityViewModel, TDataMember, TItem, TInitParameter, TFilterModel> : ListChildViewModelBase<TEntityViewModel, TDataMember, TItem, TInitParameter>, IFilterableViewModel
        where TEntityViewModel : EntityViewModelBase<TDataMember, TInitParameter>
        where TDataMember : DataMemberWithGuid, new()
        where TItem : ISyncableEntity
        where TInitParameter : NavigationParentItemDetail, new()
        where TFilterModel : AgendaFilterModelBase
    {
        #region fields

        protected readonly int Take = 100;

        private TFilterModel filterModel;

        #endregion

        #region properties

        public TFilterModel FilterModel
        {
            get
            {
                // Resolved on first access and then kept. ClearCurrentFilterModel resets it, so
                // the next access resolves a fresh model.
                filterModel ??= Mvx.IoCProvider.Resolve<FilterChildViewModelService>().GetAgendaFilterModelByAgendaType<TFilterModel>();
                return filterModel;
            }
        }

        #endregion
        
        protected async Task ClearAndUseCurrentFilter()
        {
            await Mvx.IoCProvider.Resolve<FilterChildViewModelService>().UseFilterAsync<TEntityViewModel, TDataMember, TItem, TInitParameter>(this);
        }

        public void ClearCurrentFilterModel()
        {
            filterModel = null;
        }

        /// <summary>
        /// Sealed, so derived lists supply only GetGridData.
        /// </summary>
        protected sealed override async Task LoadListAsync(CancellationToken token)
        {
            await LoadGridDataAsync(token);
        }

        protected abstract Task<List<TItem>> GetGridData(CancellationToken token);
        
        private async Task LoadGridDataAsync(CancellationToken token)
        {
            // Appends to the items already present and does not clear them first. Items is read
            // before the load, so the page goes to the list it was loaded for, not to one that
            // replaced Items meanwhile.
            var items = Items;
            var page = await GetGridData(token);
            items.AddRange(page);
            // Compares the size of the last page, not the total item count. For example, a page of
            // 37 items gives true and 100 gives false.
            IsListFullyLoaded = page.Count < Take;
        }
    }
}
