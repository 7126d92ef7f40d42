using System;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Flag values 1, 2 and 4 can be combined, so a filter such as Paid | Due equals 5.
    /// </summary>
    [Flags]
    public enum DocumentStateEnum
    {
        /// <summary>
        /// Uhrazeno
        /// </summary>
        Paid = 1,
        /// <summary>
        /// Neuhrazeno
        /// </summary>
        UnPaid = 2,
        /// <summary>
        /// Po splatnosti
        /// </summary>
        Due = 4
    }
}
