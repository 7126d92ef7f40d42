/*
 * Holds a table name and the alias used to qualify its columns in generated SQL.
 */
using System.Linq;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class FilterQueryTableInfo
    {
        public string TableName { get; }
        public string TableAlias { get; }

        public FilterQueryTableInfo(string tableName, string tableAlias = null)
        {
            TableName = tableName;
            TableAlias = tableAlias ?? CreateDefaultTableAlias(tableName);
        }

        public string GetColumnWithAlias(string columnName)
        {
            return $"{TableAlias}.{columnName}";
        }

        private string CreateDefaultTableAlias(string tableName)
        {
            // Keeps only the capital letters, lowercased. "IssuedInvoiceItem" gives "iii", and a
            // name without capitals gives an empty alias.
            return string.Join("", tableName.Where(char.IsUpper).Select(char.ToLower));
        }
    }
}
