/*
 * Adds grid loading driven by a filter model to the syncable repository. The generator registered
 * for the filter model type turns the model into a SQL fragment with named parameters. The command
 * built from that fragment has every parameter bound and is then executed, with rows mapped either
 * to the entity type or to a row model of the caller's choosing.
 */
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using SQLite;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Repository
{
    public abstract class FilterableEntityRepositoryBase<TEntity, TFilterModel> : SyncableEntityRepositoryBase<TEntity> 
        where TEntity : SyncableEntityBase, new()
        where TFilterModel : IAgendaFilterModel
    {
        public virtual List<TEntity> GetGridData(TFilterModel filterModel)
        {
            // The generator is resolved from the IoC container on each call, so it is chosen by
            // the filter model type alone.
            var agendaFilterSqlGenerator = Mvx.IoCProvider.Resolve<IAgendaFilterSqlGenerator<TFilterModel>>();
            var queryResult = agendaFilterSqlGenerator.GenerateQuerySql(filterModel);

            return GetGridDataWithSpecifiedModel<TEntity>(queryResult);
        }
        
        protected List<TRowModel> GetGridDataWithSpecifiedModel<TRowModel>(AgendaFilterSqlQueryResult queryResult)
        {
            return PrepareGridDataSqlCommand(queryResult).ExecuteQuery<TRowModel>();
        }

        protected SQLiteCommand PrepareGridDataSqlCommand(AgendaFilterSqlQueryResult queryResult)
        {
            // Values are bound by name rather than spliced into the text, so the SQL string stays
            // exactly as the generator produced it.
            var command = GetConnection().CreateCommand(queryResult.SqlFragment.Sql);

            foreach (var queryParameter in queryResult.SqlFragment.QueryParameters)
            {
                command.Bind(queryParameter.Name, queryParameter.Value);
            }
            
            return command;
        }
    }
}
