/*
 * Provides two stateless text rewrites of SQLite statements. EscapeReservedKeywords uses a regex
 * to find bare items of column lists and wraps those in the keyword set in double quotes.
 * RemoveColumnsFromCreateTableSql splits the text between the outer parentheses into top-level
 * definitions, drops those whose leading name is deleted and joins the rest back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Velsara.Common.Services.Interfaces;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.Migration
{
    /// <summary>
    /// Rewrites SQLite statements used when a migration rebuilds a table.
    /// </summary>
    [Singleton]
    public class SqlModificationService : ISqlModificationService
    {
        /// <summary>
        /// Compared ignoring case, so order and Order are quoted just like ORDER.
        /// </summary>
        private static readonly HashSet<string> ReservedKeywords = new HashSet<string>(new[]
        {
            "ABORT", "ACTION", "ADD", "AFTER", "ALL", "ALTER", "ALWAYS", "ANALYZE", "AND", "AS", "ASC", "ATTACH", "AUTOINCREMENT",
            "BEFORE", "BEGIN", "BETWEEN", "BY", "CASCADE", "CASE", "CAST", "CHECK", "COLLATE", "COLUMN", "COMMIT", "CONFLICT",
            "CONSTRAINT", "CREATE", "CROSS", "CURRENT", "CURRENT_DATE", "CURRENT_TIME", "CURRENT_TIMESTAMP", "DATABASE", "DEFAULT",
            "DEFERRABLE", "DEFERRED", "DELETE", "DESC", "DETACH", "DISTINCT", "DO", "DROP", "EACH", "ELSE", "END", "ESCAPE", "EXCEPT",
            "EXCLUDE", "EXCLUSIVE", "EXISTS", "EXPLAIN", "FAIL", "FILTER", "FIRST", "FOLLOWING", "FOR", "FOREIGN", "FROM", "FULL",
            "GENERATED", "GLOB", "GROUP", "GROUPS", "HAVING", "IF", "IGNORE", "IMMEDIATE", "IN", "INDEX", "INDEXED", "INITIALLY",
            "INNER", "INSERT", "INSTEAD", "INTERSECT", "INTO", "IS", "ISNULL", "JOIN", "KEY", "LAST", "LEFT", "LIKE", "LIMIT", "MATCH",
            "MATERIALIZED", "NATURAL", "NO", "NOT", "NOTHING", "NOTNULL", "NULL", "NULLS", "OF", "OFFSET", "ON", "OR", "ORDER",
            "OTHERS", "OUTER", "OVER", "PARTITION", "PLAN", "PRAGMA", "PRECEDING", "PRIMARY", "QUERY", "RAISE", "RANGE", "RECURSIVE",
            "REFERENCES", "REGEXP", "REINDEX", "RELEASE", "RENAME", "REPLACE", "RESTRICT", "RETURNING", "RIGHT", "ROLLBACK", "ROW",
            "ROWS", "SAVEPOINT", "SELECT", "SET", "TABLE", "TEMP", "TEMPORARY", "THEN", "TIES", "TO", "TRANSACTION", "TRIGGER",
            "UNBOUNDED", "UNION", "UNIQUE", "UPDATE", "USING", "VACUUM", "VALUES", "VIEW", "VIRTUAL", "WHEN", "WHERE", "WINDOW",
            "WITH", "WITHOUT"
        }, StringComparer.OrdinalIgnoreCase);

        // A bare name that stands alone as an item of a column list: after "(", "," or SELECT and
        // before ",", ")" or FROM.
        private static readonly Regex ColumnListItemRegex = new Regex(@"(?<=(\(|,|\bSELECT)\s*)(?<name>\w+)(?=\s*(,|\)|\bFROM\b))", RegexOptions.IgnoreCase);

        /// <summary>
        /// Quotes the column names that are SQLite keywords, e.g. "INSERT INTO T(Id, Order) SELECT
        /// Id, Order FROM T_tmp" gets "Order" quoted in both lists.
        /// </summary>
        public string EscapeReservedKeywords(string sql)
        {
            // For SELECT Id, Order FROM T, Id matches but is no keyword and is returned as found,
            // while Order comes back wrapped in double quotes.
            return ColumnListItemRegex.Replace(sql, m => ReservedKeywords.Contains(m.Groups["name"].Value) ? "\"" + m.Groups["name"].Value + "\"" : m.Value);
        }

        /// <summary>
        /// Drops the definitions of the given columns from a CREATE TABLE statement; table
        /// constraints and the other columns stay as they are.
        /// </summary>
        public string RemoveColumnsFromCreateTableSql(string createTableSql, IEnumerable<string> deletedColumnNames)
        {
            var deleted = new HashSet<string>(deletedColumnNames, StringComparer.OrdinalIgnoreCase);

            // The first ( and the last ) bound the definition list, and the text before and after
            // them is kept verbatim.
            int open = createTableSql.IndexOf('(');
            int close = createTableSql.LastIndexOf(')');
            var definitions = SplitTopLevel(createTableSql.Substring(open + 1, close - open - 1));

            // Table constraints start with a keyword such as PRIMARY or CONSTRAINT, so they
            // survive unless that word is among the deleted names.
            var kept = definitions.Where(d => !deleted.Contains(GetDefinitionName(d)));

            // Deleting Name from T(Id INTEGER, Name TEXT, Age INT) gives T(Id INTEGER, Age INT),
            // since each part keeps its own leading space.
            return createTableSql.Substring(0, open + 1) + string.Join(",", kept) + createTableSql.Substring(close);
        }

        private static string GetDefinitionName(string definition)
        {
            // Quoted names return their inside, so [My Col] TEXT gives My Col and an unclosed
            // quote gives the rest. Bare names end at the first whitespace, so Age INT gives Age.
            var name = definition.TrimStart();
            if (name.Length > 0 && (name[0] == '"' || name[0] == '[' || name[0] == '`'))
            {
                char end = name[0] == '[' ? ']' : name[0];
                int endIndex = name.IndexOf(end, 1);
                return endIndex > 0 ? name.Substring(1, endIndex - 1) : name.Substring(1);
            }

            return new string(name.TakeWhile(c => !char.IsWhiteSpace(c)).ToArray());
        }

        private static List<string> SplitTopLevel(string definitions)
        {
            var result = new List<string>();
            var current = new StringBuilder();
            // depth counts open parentheses, so commas in DECIMAL(10,2) or CHECK(a IN (1,2)) do
            // not split a definition.
            int depth = 0;
            char? quote = null;

            foreach (char c in definitions)
            {
                if (quote.HasValue)
                {
                    // Inside quotes every character is kept until the same quote returns. A
                    // doubled quote closes and reopens at once, so 'it''s' stays one token.
                    if (c == quote.Value)
                    {
                        quote = null;
                    }
                }
                else if (c == '"' || c == '\'' || c == '`')
                {
                    quote = c;
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                else if (c == ',' && depth == 0)
                {
                    result.Add(current.ToString());
                    current.Clear();
                    continue;
                }

                current.Append(c);
            }

            // The last part is always added, so an empty list body yields one empty definition.
            result.Add(current.ToString());
            return result;
        }
    }
}
