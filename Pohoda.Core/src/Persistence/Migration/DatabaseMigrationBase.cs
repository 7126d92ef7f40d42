using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MvvmCross;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Persistence.Metadata;
using SQLite;
using Velsara.Common;
using Velsara.Common.Extensions;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration
{
    public abstract class DatabaseMigrationBase : IDatabaseMigration
    {
        private SqlModificationService sqlModificationService;

        protected SQLiteConnectionWithLock Connection { get; private set; }
        
        protected DatabaseMetadataService MetadataService { get; private set; }

        public int Version { get; private set; }


        // Cache of database table infos, used to avoid repeatedly asking the database for the same infos.
        // Please clear cached database table info for given table every time we modify that table.
        private readonly Dictionary<string, DatabaseTableInfo> databaseTableInfoCache = new Dictionary<string, DatabaseTableInfo>();
        
        
        /// <summary>
        /// Override this method to implement database migration. 
        /// </summary>
        public abstract void Up();


        public void Init(IDbConnection connection, int version)
        {
            // Only the wrapper exposes the SQLiteConnectionWithLock that the migration helpers
            // need.
            if (!(connection is DbConnectionWrapper dbConnectionWrapper))
            {
                throw new Exception("Invalid connection implementation");
            }
            
            Connection = dbConnectionWrapper.Connection;
            MetadataService = new DatabaseMetadataService(Connection);
            Version = version;

            // This is resolved from the MvvmCross container, so the service must be registered
            // before Init is called.
            sqlModificationService = Mvx.IoCProvider.Resolve<SqlModificationService>();
        }

        protected bool ExistsTable(string tableName)
        {
            return GetDatabaseTableInfo(tableName) != null;
        }

        /// <summary>
        /// Unlike the IfNotExists helpers, this throws when the table is missing, so callers check
        /// ExistsTable first.
        /// </summary>
        protected bool ContainsColumn(string tableName, string columnName)
        {
            var tableInfo = GetDatabaseTableInfo(tableName);

            if (tableInfo == null)
            {
                var errorMessage = "An unexpected error when checking the existence of a column during migration. Table not exists: " + tableName;
                ErrorLog.LogError(LoggedError.Create(errorMessage, nameof(ContainsColumn)));
                throw new Exception(errorMessage);
            }
            
            return tableInfo.ContainsColumn(columnName);
        }

        protected DatabaseTableInfo GetDatabaseTableInfo(string tableName)
        {
            // Missing tables are cached as null too, so ExistsTable keeps returning false until
            // the cache entry for that table is cleared.
            if (databaseTableInfoCache.TryGetValue(tableName, out var tableInfo))
            {
                return tableInfo;
            }

            tableInfo = MetadataService.GetTableInfo(tableName);
            
            databaseTableInfoCache[tableName] = tableInfo;
            
            return tableInfo;
        }

        public virtual void DoAfterMigration()
        {
        }

        /// <summary>
        /// Problems such as a missing table or an existing column are logged and skipped rather
        /// than thrown, so a migration can be run again over a database that is already partly
        /// upgraded.
        /// </summary>
        protected void AddColumnIfNotExists(string tableName, string columnName, string columnType)
        {
            if (!ExistsTable(tableName))
            {
                var errorMessage = "Attempt to add column to a nonexistent table - migration: " + GetType().Name + ", table: " + tableName + ", column:" + columnName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".AddColumnIfNotExists"));
                return;
            }

            if (ContainsColumn(tableName, columnName))
            {
                var errorMessage = "Attempt to add column which already exists - migration: " + GetType().Name + ", table: " + tableName + ", column:" + columnName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".AddColumnIfNotExists"));
                return;
            }

            AddColumn(tableName, columnName, columnType);
        }

        protected void AddColumn(string tableName, string columnName, string columnDefinition)
        {
            Connection.Execute("ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + columnDefinition);
            // Every schema change to a table must remove that table's cache entry, or later
            // existence and column checks would see the old shape.
            ClearTableInfoCacheForTable(tableName);
        }


        /// <summary>
        /// Creates table from SQL
        /// </summary>
        /// <param name="tableName">Name of the table, used for log entries</param>
        /// <param name="createSql">SQL script</param>
        protected void CreateTableIfNotExists(string tableName, string createSql)
        {
            if (ExistsTable(tableName))
            {
                var errorMessage = "Attempt to create table which already exists - migration: " + GetType().Name + ", table: " + tableName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".CreateTableIfNotExists"));
                return;
            }

            Connection.Execute(createSql);
            ClearTableInfoCacheForTable(tableName);
        }

        /// <summary>
        /// Creates index in selected table on selected column if the index does not exist.
        /// Index name is in format {tableName}_{columnName}
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <param name="columnName">Name of the column in selected table you want to index</param>
        /// <param name="isUnique">Whether the index should enforce unique values</param>
        protected void CreateIndexIfNotExists(String tableName, String columnName, bool isUnique = false)
        {
            var tableInfo = GetDatabaseTableInfo(tableName);
            var indexName = tableName + "_" + columnName;

            // Only the conventional index name is checked, so an index on the same column under
            // another name is not detected.
            if (tableInfo != null && tableInfo.Indices.Any((i) => i.Name == indexName))
            {
                var errorMessage = "Attempt to create index which already exists - migration: " + GetType().Name + ", table: " + tableName + ", index: " + indexName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".CreateIndex"));
                return;
            }

            CreateIndex(tableName, columnName, isUnique);
        }

        /// <summary>
        /// Creates index in selected table on the selected column.
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <param name="columnName">Name of the column in selected table you want to index</param>
        /// <param name="isUnique">Whether the index should enforce unique values</param>
        protected void CreateIndex(string tableName, string columnName, bool isUnique = false)
        {
            if (!ExistsTable(tableName))
            {
                var errorMessage = "Attempt to create index on column to a nonexistent table - migration: " + GetType().Name + ", table: " + tableName + ", column:" + columnName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".CreateIndex"));
                return;
            }

            if (!ContainsColumn(tableName, columnName))
            {
                var errorMessage = "Attempt to create index on nonexistent column - migration: " + GetType().Name + ", table: " + tableName + ", column:" + columnName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".CreateIndex"));
                return;
            }

            Connection.CreateIndex(tableName, columnName, isUnique);
            ClearTableInfoCacheForTable(tableName);
        }

        protected void DropTableIfExists(string tableName)
        {
            // The cache is cleared even if the table did not exist, so a cached null is dropped as
            // well.
            Connection.Execute("DROP TABLE IF EXISTS " + tableName);
            ClearTableInfoCacheForTable(tableName);
        }

        protected void DropColumns(string tableName, params string[] deletedColumnNames)
        {
            // With nothing to drop, the table is left untouched and no rebuild happens.
            if (deletedColumnNames.Length == 0)
            {
                return;
            }
            
            // This reads straight from MetadataService and bypasses the cache, so the rebuild
            // works from the current schema.
            var tableInfo = MetadataService.GetTableInfo(tableName);

            // Every index is dropped, not only the affected ones, because index names must stay
            // free for the recreated table. The retained indexes are created again after the data
            // is copied.
            foreach (var index in tableInfo.Indices)
            {
                // DROP those indexes which needs to be modified and thereby will be deleted although they doesn't have to be modified
                Connection.Execute("DROP INDEX " + index.Name);
            }

            var viewsDependingOnTable = MetadataService.GetDatabaseViewsDependingOnTable(tableName);

            foreach (var viewInfo in viewsDependingOnTable)
            {
                // DROP those views which needs to be modified and thereby will be deleted although they doesn't have to be modified
                Connection.Execute("DROP VIEW " + viewInfo.Name);
            }

            // create new table tableNameTmp
            var tmpTable = GetTmpTableName(tableName);

            // The old table is renamed first so that the new table can be created under the
            // original name. The copy then reads from the renamed table, which is dropped only
            // after indexes and views are restored.
            Connection.Execute("ALTER TABLE " + tableName + " RENAME TO " + tmpTable);

            var modifiedCreateTableSql = sqlModificationService.RemoveColumnsFromCreateTableSql(tableInfo.Sql, deletedColumnNames);

            Connection.Execute(modifiedCreateTableSql);

            var deletedColumnNameSet = EnumerableExtensions.ToHashSet(deletedColumnNames);

            // Only surviving columns are listed, and the same list is used for both the INSERT and
            // the SELECT, so values stay in the same positions. For example, columns A, B and C
            // with B deleted give "A, C".
            var joinedColumnNames = tableInfo.Columns.Where(c => !deletedColumnNameSet.Contains(c.Name)).ToList().Select(c => c.Name).JoinStringsWith(", ");

            var insertRecordsIntoNewTableSql = "INSERT INTO " + tableName + "(" + joinedColumnNames + ") SELECT " + joinedColumnNames + " FROM " + tmpTable;

            var escapedInsertRecordsIntoNewTableSql = sqlModificationService.EscapeReservedKeywords(insertRecordsIntoNewTableSql);

            Connection.Execute(escapedInsertRecordsIntoNewTableSql);

            // An index is kept unless its name ends with "_" followed by a deleted column's name.
            // This matches the {tableName}_{columnName} naming used by CreateIndex, so indexes
            // with other names on a deleted column are treated as retained.
            foreach (var index in tableInfo.Indices.Where(i => IsIndexRetained(i, deletedColumnNames)))
            {
                Connection.Execute(index.Sql);
            }

            // Views go back only after the new table is populated and under its original name,
            // because they were captured from the table before it was renamed.
            foreach (var viewInfo in viewsDependingOnTable)
            {
                Connection.Execute(viewInfo.Sql);
            }

            Connection.Execute("DROP TABLE " + tmpTable);
            ClearTableInfoCacheForTable(tableName);
        }

        /// <summary>
        /// Appends "Tmp" and then a counter until the name is free. For example, with OrderTmp
        /// taken, the result is OrderTmp1, then OrderTmp2. Because ExistsTable caches null results,
        /// a name checked here stays cached as nonexistent after the rename.
        /// </summary>
        protected string GetTmpTableName(string originalTableName)
        {
            var tmpTable = originalTableName + "Tmp";
            var result = tmpTable;
            var suffixNumber = 0;

            while (ExistsTable(result))
            {
                suffixNumber++;
                result = $"{tmpTable}{suffixNumber}";
            }

            return result;
        }

        private bool IsIndexRetained(DatabaseIndexInfo index, IEnumerable<string> deletedColumnNames)
        {
            foreach (var columnName in deletedColumnNames)
            {
                if (index.Name.EndsWith("_" + columnName))
                {
                    return false;
                }
            }

            return true;
        }

        /// <returns>Amount of rows affected</returns>
        protected int DeleteRecords(string tableName, string deleteRecordScript)
        {
            // The table check only guards against a missing table. The script itself runs
            // unchanged and may target any table.
            if (!ExistsTable(tableName))
            {
                var errorMessage = "Attempt to delete records from a nonexistent table: " + tableName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".DeleteRecords"));
                return 0;
            }

            // Returns the row count reported by SQLite for the script.
            return Connection.Execute(deleteRecordScript);
        }

        private void ClearTableInfoCacheForTable(string tableName)
        {
            databaseTableInfoCache.Remove(tableName);
        }
        


        protected static class SqlDataTypes
        {
            public const string Guid = "varchar(36)";
            public const string Bool = "integer";
            public const string Integer = "integer";
            public const string Decimal = "float";
            public const string String = "varchar";
            /// <summary>
            /// Dates are stored as a numeric timestamp.
            /// </summary>
            public const string Date = "bigint"; //timestamp
        }

        /// <summary>
        /// Changes data type of the selected column and adjust all dependent indices, views, etc.
        /// </summary>
        /// <param name="tableName">Name of the table containing the column which we want to change.</param>
        /// <param name="columnName">Name of the column you want to change.</param>
        /// <param name="oldDataType">Old data type of the column. For consistency, you might pass strings from SqlDataTypes class.</param>
        /// <param name="newDataType">New data type of the column. For consistency, you might pass strings from SqlDataTypes class.</param>
        /// <param name="sqlDataTypeConverter">Optional - callback function which converts the column value which might be incompatible with newDataType.</param>
        protected void ChangeColumnDataType(string tableName, string columnName, string oldDataType, string newDataType, Func<string, string> sqlDataTypeConverter = null)
        {
            var tableInfo = GetDatabaseTableInfo(tableName);
            var tmpTableName = GetTmpTableName(tableName);

            // Columns which should be inserted into the new table without SQL value converter
            var columnsWithoutSqlConverter = new List<string>();
            var columnsWithSqlConverter = new List<string>();
            
            foreach (var columnInfo in tableInfo.Columns)
            {
                if (columnInfo.Name == columnName)
                {
                    columnsWithSqlConverter.Add(columnInfo.Name);
                }
                else
                {
                    columnsWithoutSqlConverter.Add(columnInfo.Name);
                }
            }

            // Without the named column there is nothing to convert, so the error is logged and the
            // table is left as it is, before anything has been dropped.
            if (!columnsWithSqlConverter.Any())
            {
                ErrorLog.LogError(LoggedError.Create("No columns with " + columnName + " column found during migration.", GetType().Name + ".ChangeColumnDataType")
                                             .WithAdditionalData("Table: " + tableName + ", create table sql: " + tableInfo.Sql));

                return;
            }

            foreach (var index in tableInfo.Indices)
            {
                // DROP those indexes which needs to be modified and thereby will be deleted although they doesn't have to be modified
                Connection.Execute("DROP INDEX " + index.Name);
            }

            var viewsDependingOnTable = MetadataService.GetDatabaseViewsDependingOnTable(tableName);

            foreach (var viewInfo in viewsDependingOnTable)
            {
                // DROP those views which needs to be modified and thereby will be deleted although they doesn't have to be modified
                Connection.Execute("DROP VIEW " + viewInfo.Name);
            }

            Connection.Execute("ALTER TABLE " + tableName + " RENAME TO " + tmpTableName);
            
            var createTableScript = tableInfo.Sql;

            foreach (var columnWithConverter in columnsWithSqlConverter)
            {
                createTableScript = MetadataService.ReplaceColumnDataType(createTableScript, columnWithConverter, oldDataType, newDataType);
            }

            // when there is a column with changed data type, there is no need to keep FOREIGN KEY constraints because there isn't column which should be changed 
            createTableScript = Regex.Replace(createTableScript,
                @"(?<foreignKeyPart>(,)?\s*(?i:FOREIGN)\s+(?i:KEY)\s*.+?)?\s*(?i:REFERENCES).+?(?<commaOrBracePart>,|\)\s*$)",
                ReplaceForeignKeyEvaluator,
                RegexOptions.Singleline);
            
            Connection.Execute(createTableScript);
            
            // The converted column is listed last in both lists, so that target and source stay
            // aligned position by position. The converter receives the column name and returns the
            // SELECT expression, for example "CAST(x AS integer)". Without a converter, the raw
            // column is copied.
            var joinedColumnNamesWithoutSqlConverter = columnsWithoutSqlConverter.Concat(columnsWithSqlConverter).JoinStringsWith(", ");
            var joinedSqlColumnNames = columnsWithoutSqlConverter.Concat(columnsWithSqlConverter.Select(sqlDataTypeConverter ?? (s => s))).JoinStringsWith(", ");
            var insertRecordsIntoTmpTableSql = "INSERT INTO " + tableName + "(" + joinedColumnNamesWithoutSqlConverter + ") SELECT " + joinedSqlColumnNames + " FROM " + tmpTableName;
            var escapedInsertRecordsIntoTmpTableSql = sqlModificationService.EscapeReservedKeywords(insertRecordsIntoTmpTableSql);
            
            Connection.Execute(escapedInsertRecordsIntoTmpTableSql);

            // All indexes are recreated, because no column is removed here.
            foreach (var index in tableInfo.Indices)
            {
                Connection.Execute(index.Sql);
            }

            foreach (var viewInfo in viewsDependingOnTable)
            {
                Connection.Execute(viewInfo.Sql);
            }
            
            Connection.Execute("DROP TABLE " + tmpTableName);
            
            ClearTableInfoCacheForTable(tableName);
        }

        /// <summary>
        /// A match with no FOREIGN KEY part is an inline column REFERENCES, so the separator or
        /// closing parenthesis it consumed is put back. A table-level FOREIGN KEY clause followed
        /// by a comma is removed entirely. Its own leading comma was already consumed.
        /// </summary>
        private static string ReplaceForeignKeyEvaluator(Match m)
        {
            var foreignKeyPartGroup = m.Groups["foreignKeyPart"];
            var commaOrBracePart = m.Groups["commaOrBracePart"].Value;

            if (!foreignKeyPartGroup.Success)
            {
                return commaOrBracePart;
            }

            if (commaOrBracePart == ",")
            {
                return "";
            }

            return commaOrBracePart;
        }


        protected void RenameColumnIfExists(String tableName, String existingColumnName, String newColumnName)
        {
            if (!ExistsTable(tableName))
            {
                var errorMessage = "Attempt to rename column in a nonexistent table - migration: " + GetType().Name + ", table: " + tableName + ", current column name:" + existingColumnName + ", new column name" + newColumnName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".RenameColumnIfExists"));
                return;
            }

            if (!ContainsColumn(tableName, existingColumnName))
            {
                var errorMessage = "Attempt to rename nonexistent column - migration: " + GetType().Name + ", table: " + tableName + ", column:" + existingColumnName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".RenameColumnIfExists"));
                return;
            }

            if (ContainsColumn(tableName, newColumnName))
            {
                var errorMessage = "Attempt to rename to column which already exists - migration: " + GetType().Name + ", table: " + tableName + ", column:" + newColumnName;

                ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + ".RenameColumnIfExists"));
                return;
            }

            // RENAME COLUMN needs SQLite 3.25 or later.
            Connection.Execute("ALTER TABLE " + tableName + " RENAME COLUMN " + existingColumnName + " TO " + newColumnName);
            ClearTableInfoCacheForTable(tableName);
        }
    }
}
