/*
 * Event arguments carrying the list item position to scroll to, given through the constructor.
 */
using System;

namespace Pohoda.Core.Helpers
{
    public class ScrollListMessageEventArgs : EventArgs
    {
        public int ItemPosition { get; set; }

        public ScrollListMessageEventArgs(int itemPosition)
        {
            ItemPosition = itemPosition;
        }
    }
}
