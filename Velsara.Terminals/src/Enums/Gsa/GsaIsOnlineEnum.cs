namespace Velsara.Terminals.Enums.Gsa
{
    /// <summary>
    /// Gsa online result
    /// </summary>
    internal enum GsaIsOnlineEnum
    {
        /// <summary>
        /// Default no call required
        /// </summary>
        WasntRequired,
        /// <summary>
        /// Online, yes
        /// </summary>
        Ok,
        /// <summary>
        /// Online, no
        /// </summary>
        Error
    }
}
