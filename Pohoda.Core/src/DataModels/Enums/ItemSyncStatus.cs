using System;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Flags marked type, but values such as NEW_AND_DELETED are separate bits, so a status can
    /// hold several at once.
    /// </summary>
    [Flags]
    public enum ItemSyncStatus
    {
        /// <summary>
        /// nezmenena polozka v ulozisti
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Server verzia ok
        /// </summary>
        OK = 1,
        NEW = 2,
        DELETED = 4,
        DELETED_TO_SEND = 8,
        CHANGED = 16,
        NEW_AND_DELETED = 32
    }
}
