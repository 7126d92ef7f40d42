/*
 * Pairs a SQL text with the query parameters it uses; every constructor starts from the text-only
 * one.
 */
using Velsara.Common.Extensions;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class SqlFragment
    {
        public SqlFragment(string sql)
        {
            Sql = sql;
        }

        public SqlFragment(string sql, IEnumerable<ISqlQueryParameter> queryParameters)
            : this(sql)
        {
            // The property initializer creates QueryParameters before any constructor body runs,
            // so the list already exists here.
            QueryParameters.AddRange(queryParameters.AsList());
        }

        public SqlFragment(string sql, ISqlQueryParameter queryParameter)
            : this(sql)
        {
            QueryParameters.Add(queryParameter);
        }

        public string Sql { get; set; }

        public List<ISqlQueryParameter> QueryParameters { get; set; } = new List<ISqlQueryParameter>();
    }
}
