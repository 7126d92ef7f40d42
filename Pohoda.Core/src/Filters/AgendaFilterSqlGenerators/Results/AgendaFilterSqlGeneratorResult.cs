/*
 * Mutable container for the SQL parts of one agenda filter query: select, from, joins, where
 * parts, group-by, order-by, take/skip text and query parameters.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class AgendaFilterSqlGeneratorResult : IAgendaFilterSqlGeneratorResult
    {
        /// <summary>
        /// The lists and the parameter set start empty, so callers can add to them without null
        /// checks; the string parts stay null until assigned.
        /// </summary>
        public AgendaFilterSqlGeneratorResult()
        {
            JoinSqlPartList = new List<string>();
            WhereSqlPartList = new List<WhereSqlPart>();
            GroupBySqlPartList = new List<string>();
            SqlQueryParameters = new HashSet<ISqlQueryParameter>();
        }

        public string SelectSqlPart { get; set; }

        public string FromSqlPart { get; set; }

        public List<string> JoinSqlPartList { get; set; }

        public List<WhereSqlPart> WhereSqlPartList { get; set; }

        public List<string> GroupBySqlPartList { get; set; }

        public string OrderBySqlPart { get; set; }

        public string TakeSkipSqlPart { get; set; }

        public HashSet<ISqlQueryParameter> SqlQueryParameters { get; }

        public bool IsGroupByEntityIdGenerated { get; set; }
    }
}
