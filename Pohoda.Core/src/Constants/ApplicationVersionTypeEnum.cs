namespace Pohoda.Core.Constants
{
    /// <summary>
    /// Values are implicit, so reordering changes their numbers.
    /// </summary>
    public enum ApplicationVersionTypeEnum
    {
        /// <summary>
        /// Development and testing version
        /// </summary>
        Test,
        /// <summary>
        /// Beta tester version
        /// </summary>
        Beta,
        /// <summary>
        /// Final production version
        /// </summary>
        Production
    }
}
