/*
 * Delegate types for events signalling that migrations started and that migration progress
 * changed.
 */
namespace Velsara.Common.Migration
{
    public delegate void MigrationsStartedHandler(object sender, MigrationsStartedEventArgs eventArgs);

    public delegate void MigrationProgressChangedHandler(object sender, MigrationProgressChangedEventArgs eventArgs);
}
