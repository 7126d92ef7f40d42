namespace Velsara.Common.Migration
{
    public enum MigrationErrorType
    {
        None,
        UnsupportedDbVersion,

        /// <summary>
        /// Used mainly when some migration fails. Then whole database is rolled back to its original state (before migration).
        /// </summary>
        DbVersionDoesNotMatch
    }
}
