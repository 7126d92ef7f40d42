/*
 * Exposes BasicSqlGenerator's AND and OR joining as extension methods on sequences of SqlFragment
 * or plain strings. Every call goes through one shared generator, so each method returns whatever
 * that generator builds for the given operands.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.SqlGenerators;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    /// <summary>
    /// Joins a list of conditions with AND or OR, as <see cref="BasicSqlGenerator"/> does.
    /// </summary>
    public static class SqlFragmentExtensions
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by all three extension methods.
        /// </summary>
        private static readonly BasicSqlGenerator BasicSqlGenerator = new BasicSqlGenerator();

        public static SqlFragment CreateAndStatement(this IEnumerable<SqlFragment> andOperands)
        {
            return BasicSqlGenerator.CreateAndStatement(andOperands);
        }

        public static SqlFragment CreateOrStatement(this IEnumerable<SqlFragment> orOperands)
        {
            return BasicSqlGenerator.CreateOrStatement(orOperands);
        }

        public static string CreateOrStatement(this IEnumerable<string> orOperands)
        {
            return BasicSqlGenerator.CreateOrStatement(orOperands);
        }
    }
}
