/*
 * Bundles one table's CREATE text, its columns and its explicitly created indexes, as built by
 * DatabaseMetadataService.GetTableInfo.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Persistence.Metadata
{
    public class DatabaseTableInfo
    {
        public string Name { get; }
        public string Sql { get; }
        public List<DatabaseColumnInfo> Columns { get; }
        public List<DatabaseIndexInfo> Indices { get; }

        public DatabaseTableInfo(
            string name, 
            string sql,
            List<DatabaseColumnInfo> columns,
            List<DatabaseIndexInfo> indices)
        {
            Name = name;
            Sql = sql;
            Columns = columns;
            Indices = indices;
        }

        /// <summary>
        /// Uses an exact ordinal comparison, so Name and name count as different columns here.
        /// </summary>
        public bool ContainsColumn(string columnName)
        {
            return Columns.Any(c => c.Name == columnName);
        }

        public override string ToString()
        {
            // Lists the column names in parentheses after the table name, joined with a comma
            // separator.
            return Name + $"({Columns.Select(c => c.Name).JoinStringsWith(", ")})";
        }
    }
}
