using Pohoda.Core.DataModels.Enums;
using System;

namespace Pohoda.Core.Services.Settings.Models
{
    /// <summary>
    /// Stores a main menu position and its entity so the page can be restored later.
    /// </summary>
    public class ApplicationPositionBackup
    {
        /// <summary>
        /// Unique id of main menu position (agenda type enum value)
        /// </summary>
        public AgendaTypeEnum PositionId { get; set; }

        /// <summary>
        /// Page entity id
        /// </summary>
        public Guid EntityId { get; set; }

        /// <summary>
        /// Page has unsaved changes or not
        /// </summary>
        public bool HasUnsavedChanges { get; set; }
    }
}
