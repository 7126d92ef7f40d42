/*
 * Creates the AgendaRecordCount table and an index on its AgendaType column, skipping each step
 * when it already exists.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Create table AgendaRecordCount for storing Agenda Record count, AR
    /// </summary>
    [DatabaseMigration(version: 2019082300)]
    public class CreateTableAgendaRecordCount_2019082300 : DatabaseMigrationBase
    {
        /// <summary>
        /// Guid is the primary key and the only non-nullable column; AgendaType, CurrentCount and
        /// MaxCount accept null.
        /// </summary>
        private const string AgendaRecordCountCreateTableScript = @"CREATE TABLE ""AgendaRecordCount"" (
""AgendaType"" integer ,
""CurrentCount"" integer ,
""MaxCount"" integer ,
""Guid"" varchar(36) primary key not null )";
        
        public override void Up()
        {
            CreateTableIfNotExists("AgendaRecordCount", AgendaRecordCountCreateTableScript);

            // index for AgendaType
            CreateIndexIfNotExists("AgendaRecordCount", "AgendaType", true);
        }
    }
}
