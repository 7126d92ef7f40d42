/*
 * Delegate type for events raised when a migration begins.
 */
namespace Velsara.Common.Migration
{
    public delegate void MigrationBeganHandler(object sender, MigrationBeganEventArgs eventArgs);
}
