using System;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Helpers
{
    /// <summary>
    /// The message containing the index of the tab to activate.
    /// </summary>
    public class ActivateTabMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Index into the tab order of the receiving view; no range check is made here.
        /// </summary>
        public int TabIndex { get; set; }

        public ActivateTabMessageEventArgs(int tabIndex)
        {
            TabIndex = tabIndex;
        }
    }
}
