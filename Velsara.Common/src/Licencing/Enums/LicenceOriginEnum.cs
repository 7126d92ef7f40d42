namespace Velsara.Common.Licencing.Enums
{
    /// <summary>
    /// Where the company licence comes from; None marks a failed determination and is treated as
    /// invalid.
    /// </summary>
    public enum LicenceOriginEnum
    {
        /// <summary>
        /// Licence origin is undefined because app is experiencing error during its determination, so licence is invalid
        /// </summary>
        None = 0,

        /// <summary>
        /// Company was not synchronized yet with PH, it is standalone company
        /// </summary>
        Standalone = 1,

        /// <summary>
        /// Company was synchronized with PH
        /// </summary>
        PhLicence = 2,

        /// <summary>
        /// Company licence came with a setup bundle
        /// </summary>
        Bundle = 3,
    }
}
