/*
 * Declares a generator that turns an agenda filter model into an SQL query result, contravariant
 * in the model type.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public interface IAgendaFilterSqlGenerator<in TAgendaFilterModel> where TAgendaFilterModel : IAgendaFilterModel
    {
        AgendaFilterSqlQueryResult GenerateQuerySql(TAgendaFilterModel model);
    }
}
