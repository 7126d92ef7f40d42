/*
 * Wraps the SqlFragment that holds the final query text and its parameters.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class AgendaFilterSqlQueryResult
    {
        public AgendaFilterSqlQueryResult(SqlFragment sqlFragment)
        {
            SqlFragment = sqlFragment;
        }

        public SqlFragment SqlFragment { get; set; }
    }
}
