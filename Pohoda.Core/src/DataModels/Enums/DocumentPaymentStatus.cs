namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Unknown is 0, the default for an unset value.
    /// </summary>
    public enum DocumentPaymentStatus
    {
        Unknown,
        /// <summary>
        /// Uhrazeno
        /// </summary>
        Paid,
        /// <summary>
        /// Neuhrazeno
        /// </summary>
        Unpaid,
        /// <summary>
        /// Po splatnosti
        /// </summary>
        Overdue,
        /// <summary>
        /// Uhrazeno částečně
        /// </summary>
        PartimentPaid,
    }
}
