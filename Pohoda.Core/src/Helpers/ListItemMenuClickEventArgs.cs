/*
 * Event arguments for a click in a list item's menu, holding the sender, position and item as
 * read-only values set in the constructor.
 */
using System;

namespace Pohoda.Core.Helpers
{
    public class ListItemMenuClickEventArgs : EventArgs
    {
        public ListItemMenuClickEventArgs(object sender, int position, object item)
        {
            Position = position;
            Item = item;
            Sender = sender;
        }

        public int Position { get; }
        public object Item { get; }
        public object Sender { get; }
    }
}
