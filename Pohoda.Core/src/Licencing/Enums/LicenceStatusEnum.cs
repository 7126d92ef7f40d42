namespace Pohoda.Core.Licencing.Enums
{
    public enum LicenceStatusEnum
    {
        /// <summary>
        /// Licence status is undefined because app is experiencing error during its determination
        /// </summary>
        None = 0,
        /// <summary>
        /// None means the status could not be determined and is neither valid nor expired.
        /// </summary>
        Valid = 1,
        Expired = 2,
        /// <summary>
        /// A licence without an end date; the about screen then shows no remaining days.
        /// </summary>
        Full = 3,
    }
}
