using System;

namespace Pohoda.Core.ViewModels.InitParameters
{
    /// <summary>
    /// Carries the navigation parameters shared by detail screens; the guids identify the shown
    /// object and its parent, and the tab index picks the tab opened first.
    /// </summary>
    public class DetailViewModelInitParameterBase : ViewModelInitParameterBase, Messaging.INavigationParameter
    {
        /// <summary>
        /// Reference to object we want to display.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Reference to parent object.
        /// </summary>
        public Guid ParentGuid { get; set; }

        /// <summary>
        /// When file is hidden, and system kills app, the data are saved, and we need to restore them on next app run if user re-open app.
        /// </summary>
        public bool IsDataRestoreRequested { get; set; }

        /// <summary>
        /// Index of tab shown on opened screen.
        /// </summary>
        public int DisplayedTabIndex { get; set; }
    }
}
