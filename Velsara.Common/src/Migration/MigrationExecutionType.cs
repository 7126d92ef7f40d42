/*
 * What a migration run did: nothing, kept the correct version, initialized a new database, or
 * migrated it.
 */
namespace Velsara.Common.Migration
{
    public enum MigrationExecutionType
    {
        None,
        AlreadyCorrectVersion,
        NewDbInitialized,
        DbMigrated
    }
}
