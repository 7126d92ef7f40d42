namespace Velsara.Terminals.Enums.Sunmi
{
    /// <summary>
    /// Sunmi message category enum
    /// </summary>
    public enum SunmiMessageCategoryEnum
    {
        /// <summary>
        /// Payment category
        /// </summary>
        Payment = 0,

        /// <summary>
        /// Diagnosis category
        /// </summary>
        Diagnosis = 1
    }
}
