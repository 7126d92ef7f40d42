/*
 * Holds a SQL condition with its joining operator and a rank derived from it.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class WhereSqlPart
    {
        public WhereSqlPart(string condition, string @operator = null)
        {
            Condition = condition;
            Operator = @operator;
        }

        public string Condition { get; }

        public string Operator { get; }

        /// <summary>
        /// Matching is exact, spaces included: " AND " gives 1 and " OR " gives 2, while null or
        /// "AND" gives 0.
        /// </summary>
        public int Order => Operator switch
        {
            var o when o == (" AND ") => 1,
            var o when o == (" OR ") => 2,
            _ => 0
        };
    }
}
