/*
 * Adds grid loading to syncable entity services. The interface method accepts any
 * IAgendaFilterModel, checks that it is this service's TFilterModel, and forwards it to the typed
 * LoadGridDataAsync. That method runs LoadGridData under the connection lock; LoadGridData asks
 * the repository for the filtered rows and then lets subclasses enrich the same list in place.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    public abstract class FilterableEntityServiceBase<TEntity, TRepository, TFilterModel> : SyncableEntityServiceBase<TEntity, TRepository>, IFilterableEntityService<TEntity>
        where TEntity : SyncableEntityBase, new()
        where TRepository : FilterableEntityRepositoryBase<TEntity, TFilterModel>
        where TFilterModel : IAgendaFilterModel
    {
        async Task<List<TEntity>> IFilterableEntityService<TEntity>.LoadGridDataAsync(IAgendaFilterModel agendaFilterModel, CancellationToken token)
        {
            TFilterModel queryParameterModel;

            // A filter model of any other type is rejected with an ArgumentException that names
            // both the received type and the expected one.
            if (agendaFilterModel is TFilterModel model)
            {
                queryParameterModel = model;
            } else
            {
                throw new ArgumentException($"Passed query parameters are not as expected. Type of parameters: {agendaFilterModel.GetType()}. Expected: {typeof(TFilterModel)}");
            }

            return await this.LoadGridDataAsync(queryParameterModel, token);
        }

        public Task<List<TEntity>> LoadGridDataAsync(TFilterModel filterModel, CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.LoadGridData(filterModel), token);
        }

        protected virtual List<TEntity> LoadGridData(TFilterModel filterModel)
        {
            var entityList = this.Repository.GetGridData(filterModel);
            this.LoadAdditionalDataForGrid(entityList);

            return entityList;
        }

        /// <summary>
        /// Runs inside the same locked ExecuteAsync call as the grid query; the default adds
        /// nothing.
        /// </summary>
        public virtual void LoadAdditionalDataForGrid(List<TEntity> entityList)
        {
        }
    }
}
