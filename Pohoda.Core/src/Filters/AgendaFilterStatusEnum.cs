namespace Pohoda.Core.Filters
{
    /// <summary>
    /// Stav inicializace filtru agendy
    /// </summary>
    public enum AgendaFilterStatusEnum
    {
        /// <summary>
        /// Filter has not been initialized yet; the provider can keep a filter in this state, see
        /// DoWithoutFilterStatus.
        /// </summary>
        None = 0,
        /// <summary>
        /// Filter was created from the agenda defaults.
        /// </summary>
        Default = 1,
        /// <summary>
        /// Filter was changed by the user.
        /// </summary>
        UserSpecified = 2
    }
}
