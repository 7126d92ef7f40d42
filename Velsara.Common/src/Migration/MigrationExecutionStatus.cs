/*
 * Outcome of a migration run: Unknown by default, or Success.
 */
namespace Velsara.Common.Migration
{
    public enum MigrationExecutionStatus
    {
        Unknown,
        Success,
    }
}
