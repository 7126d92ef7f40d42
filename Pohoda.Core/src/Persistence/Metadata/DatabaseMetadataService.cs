using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SQLite;

namespace Pohoda.Core.Persistence.Metadata
{
    public class DatabaseMetadataService
    {
        private readonly SQLiteConnectionWithLock connection;

        public DatabaseMetadataService(SQLiteConnectionWithLock connection)
        {
            this.connection = connection;
        }

        public DatabaseTableInfo GetTableInfo(string tableName)
        {
            // sqlite_master holds one CREATE statement per object, so no row means no such table,
            // and the method returns null before running the other two queries.
            var tableSql = connection.ExecuteScalar<string>("SELECT sql FROM sqlite_master WHERE tbl_name = ? AND type = 'table'", tableName);
            if (tableSql == null)
            {
                return null;
            }

            var escapedTableName = tableName?.Replace("'", "''");
            var columnInfos = connection.Query<DatabaseColumnInfo>($"PRAGMA table_info('{escapedTableName}')");
            // Indexes that SQLite creates itself for PRIMARY KEY or UNIQUE constraints have null
            // sql, so this filter keeps only explicitly created indexes.
            var indexInfos = connection.Query<DatabaseIndexInfo>("SELECT name, sql FROM sqlite_master WHERE tbl_name = ? AND type = 'index' and sql is not null", tableName);
            return new DatabaseTableInfo(tableName, tableSql, columnInfos, indexInfos);
        }

        public bool HasIndex(string tableName, string indexName)
        {
            // Uses the same null-sql filter as GetTableInfo, so an automatic constraint index
            // never counts. The name read back is only tested for null.
            var tableSql = connection.ExecuteScalar<string>("SELECT name FROM sqlite_master WHERE tbl_name = ? AND name = ? AND type = 'index' and sql is not null", tableName, indexName);
            return tableSql != null;
        }

        public List<DatabaseViewInfo> GetDatabaseViewsDependingOnTable(string tableName)
        {
            // The LIKE query keeps any view whose text contains the name anywhere, and the regex
            // then keeps only views that name the table right after FROM.
            var viewCandidates = GetDatabaseViewsDependingOnTableCandidates(tableName);
            return FilterDatabaseViewsDependingOnTable(tableName, viewCandidates);
        }

        public virtual IEnumerable<DatabaseViewInfo> GetDatabaseViewsDependingOnTableCandidates(string tableName)
        {
            return connection.Query<DatabaseViewInfo>(
                "SELECT name, sql FROM sqlite_master WHERE type = 'view' and sql like '%' || ? || '%'", tableName);
        }

        private List<DatabaseViewInfo> FilterDatabaseViewsDependingOnTable(string tableName, 
            IEnumerable<DatabaseViewInfo> viewCandidates)
        {
            // Example for Invoice: "FROM Invoice i" and "FROM [Invoice]" match, but "FROM
            // InvoiceItem" does not, because the name must be followed by whitespace, a closing
            // bracket, quote, backtick, bar or the end of the text. Case is ignored.
            var regex = $"FROM\\s*(\\s+|[\\[\"`]){tableName}(\\s+|[|\\]\"`]|$)";
            viewCandidates = viewCandidates
                .Where(w => Regex.IsMatch(w.Sql, regex, RegexOptions.IgnoreCase));
            return viewCandidates.ToList();
        }

        public string ReplaceColumnDataType(string createTableSql, string columnName, string originalType, string newType)
        {
            // Keeps the captured name part, including quotes and spacing, and swaps only the type:
            // "Price float" with newType real becomes "Price real". Every match in the text is
            // replaced, and the type comparison is case-sensitive.
            return Regex.Replace(createTableSql, GetColumnWithTypeRegex(columnName, originalType), m => $@"{m.Groups["namePart"].Value}{newType}");
        }
        private string GetColumnWithTypeRegex(string columnName, string columnDataType)
        {
            // The lookbehind refuses a name preceded by a word character or quote, so for column
            // Price the text "UnitPrice float" is left untouched.
            return $@"(?<namePart>(?<![\w""'])((""|')?{columnName}(""|')?\s+)){columnDataType}";
        }
    }
}
