/*
 * Extends the agenda SQL generator for document filter models with a second method that builds a
 * document summary query from the same model.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public interface IDocumentAgendaFilterSqlGenerator<in TDocumentAgendaFilterModel>
        : IAgendaFilterSqlGenerator<TDocumentAgendaFilterModel>
        where TDocumentAgendaFilterModel : DocumentAgendaFilterModel
    {
        AgendaFilterSqlQueryResult GenerateDocumentSummaryQuerySql(TDocumentAgendaFilterModel model);
    }
}
