namespace Velsara.Common.Migration
{
    /// <summary>
    ///     Progressable migration. Call <see cref="ResetProgress"/> when starting the migration and <see cref="FinishProgress"/> after the migration is finished.
    /// </summary>
    public interface IProgressableMigration
    {
        /// <summary>
        /// Subscribers receive progress between the ResetProgress and FinishProgress calls.
        /// </summary>
        event MigrationProgressChangedHandler ProgressChanged;

        void ResetProgress();
        void FinishProgress();
    }
}
