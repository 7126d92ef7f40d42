/*
 * Generic event arguments carrying one item and its position in a list.
 */
using System;

namespace Pohoda.Core.Helpers
{
    public class ItemEventArgs<TItem> : EventArgs
    {
        public TItem Item { get; set; }
        public int Position { get; set; }
    }
}
