
/*
 * Creates the AgendaFilter table, unless a table of that name already exists, with an integer
 * AgendaType, a SettingsJson text column and a 36-character Guid primary key.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020092100)]
    public class AddAgendaFilterTable_2020092100: DatabaseMigrationBase
    {
        private const string agendaFilterTableCreationScript = "CREATE TABLE \"AgendaFilter\" (\r\n\"AgendaType\" integer ,\r\n\"SettingsJson\" varchar ,\r\n\"Guid\" varchar(36) primary key not null )";

        public override void Up()
        {
            CreateTableIfNotExists("AgendaFilter", agendaFilterTableCreationScript);
        }
    }
}
