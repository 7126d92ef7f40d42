/*
 * Collects the SQL one filter section produced and merges it into the shared agenda result. That
 * SQL covers the join text, the where fragment with its parameters, the group-by text, the
 * operator placed to the left of the where part and the group-by-entity-id flag. Callers holding
 * only the interface use the explicit merge, which checks the agenda result type and then runs the
 * virtual typed merge that derived results extend.
 */
using System;

using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results {
    public class FilterSectionSqlGeneratorResult<TAgendaFilterSqlGeneratorResult> : IFilterSectionSqlGeneratorResult where TAgendaFilterSqlGeneratorResult : AgendaFilterSqlGeneratorResult {
        public string JoinSqlPart { get; set; }

        public SqlFragment WhereSqlPart { get; set; }

        public string GroupBySqlPart { get; set; }

        public bool IsGroupByEntityIdGenerated { get; set; }

        public string LeftWhereOperator { get; set; }

        protected virtual void MergeFilterSectionResultToAgendaSqlResult([NotNull] TAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult) {
            if (!JoinSqlPart.IsNullOrWhiteSpace()) {
                agendaFilterSqlGeneratorResult.JoinSqlPartList.Add(JoinSqlPart);
            }

            // The where fragment is stored together with LeftWhereOperator, and its parameters are
            // copied only when its SQL is non-blank, so a fragment with blank SQL contributes
            // neither text nor parameters.
            if (WhereSqlPart != null && !WhereSqlPart.Sql.IsNullOrWhiteSpace()) {
                agendaFilterSqlGeneratorResult.WhereSqlPartList.Add(new WhereSqlPart(WhereSqlPart.Sql, LeftWhereOperator));
                WhereSqlPart.QueryParameters.ForEach(p => agendaFilterSqlGeneratorResult.SqlQueryParameters.Add(p));
            }

            if (!GroupBySqlPart.IsNullOrWhiteSpace()) {
                agendaFilterSqlGeneratorResult.GroupBySqlPartList.Add(GroupBySqlPart);
            }

            // Combined with OR so that once any merged section has set the flag, it stays set.
            agendaFilterSqlGeneratorResult.IsGroupByEntityIdGenerated = agendaFilterSqlGeneratorResult.IsGroupByEntityIdGenerated || IsGroupByEntityIdGenerated;
        }

        void IFilterSectionSqlGeneratorResult.MergeFilterSectionResultToAgendaSqlResult([NotNull] AgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult) {
            // An agenda result of an unexpected type throws with both type names instead of being
            // merged.
            if (!(agendaFilterSqlGeneratorResult is TAgendaFilterSqlGeneratorResult typedAgendaFilterSqlGeneratorResult)) {
                throw new Exception("Unexpected filter section result: " + agendaFilterSqlGeneratorResult.GetType().FullName + ". Expected type: " + typeof(TAgendaFilterSqlGeneratorResult).FullName);
            }

            MergeFilterSectionResultToAgendaSqlResult(typedAgendaFilterSqlGeneratorResult);
        }
    }
}
