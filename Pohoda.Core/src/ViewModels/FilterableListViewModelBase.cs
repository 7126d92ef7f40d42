/*
 * Loads pages of a list through a filter model that is resolved on first use and then reused. The
 * base list class calls the sealed LoadListAsync, which writes the row offset into the filter
 * model's paging info. It then asks the filterable entity service for the rows and hands them back
 * to the base class to replace or extend Items. A company change drops the cached filter model,
 * and single updated rows get the entity service's additional grid data after the base class's
 * own.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.EntityService;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels
{
	public abstract class FilterableListViewModelBase<TEntity, TFilterModel, TInitParameter> : SyncableRecordListViewModelBase<TEntity, TInitParameter>, IFilterableViewModel
		where TEntity : Pohoda.Core.DataModels.SyncableEntityBase, new()
		where TFilterModel : AgendaFilterModelBase
		where TInitParameter : NavigationParentItemDetail, new()
	{
		private TFilterModel filterModel;
		private IFilterableEntityService<TEntity> filterableEntityService;

		public TFilterModel FilterModel
		{
			get
			{
				// The model is cached in the field until ClearCurrentFilterModel sets it back to
				// null, so filter and paging state persist between loads.
				return filterModel ?? (filterModel = Mvx.IoCProvider.Resolve<FilterViewModelService>().GetAgendaFilterModelByAgendaType<TFilterModel>());
			}
		}

		private IFilterableEntityService<TEntity> FilterableEntityService
			=> filterableEntityService ?? (filterableEntityService = Mvx.IoCProvider.Resolve<IFilterableEntityService<TEntity>>());

		protected async Task ClearAndUseCurrentFilter()
		{
			await Mvx.IoCProvider.Resolve<FilterViewModelService>().UseFilterAsync<TEntity, TFilterModel, TInitParameter>(this);
		}

		public void ClearCurrentFilterModel()
		{
			filterModel = null;
		}

		protected override sealed async Task LoadListAsync(int skip, CancellationToken token)
		{
			await this.LoadGridDataAsync(skip, token);
		}

		async Task LoadGridDataAsync(int skip, CancellationToken token)
		{
			// skip counts pages, so the row offset is pages times Take; for example, skip 2 with
			// Take 100 sets SkipCount to 200.
			FilterModel.PagingInfo.SkipCount = skip * Take;
			var localSkip = skip;
			var loadedRecords = await GetGridData(token);
			UpdateRecordListWithLoadedRecords(localSkip, loadedRecords);
		}

		protected virtual async Task<List<TEntity>> GetGridData(CancellationToken token)
		{
			return await FilterableEntityService.LoadGridDataAsync(FilterModel, token);
		}

		protected override void OnCompanyChanged(CompanyChanged message)
		{
			// The cache is cleared before the base handler runs, so anything that reads
			// FilterModel afterwards gets a newly resolved model.
			ClearCurrentFilterModel();
			base.OnCompanyChanged(message);
		}

		protected override void LoadAdditionalDataForGrid(List<TEntity> itemList)
		{
			base.LoadAdditionalDataForGrid(itemList);
			FilterableEntityService.LoadAdditionalDataForGrid(itemList);
		}
	}
}
