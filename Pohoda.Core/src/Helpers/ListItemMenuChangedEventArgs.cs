/*
 * Event arguments reporting which list position's item menu changed and with what action; both are
 * fixed after construction.
 */
using Pohoda.Core.DataModels.Enums;
using System;

namespace Pohoda.Core.Helpers
{
    public class ListItemMenuChangedEventArgs : EventArgs
    {
        public ListItemMenuChangedEventArgs(int position, ItemActionEnum action)
        {
            Position = position;
            Action = action;
        }

        public int Position { get; private set; }
        public ItemActionEnum Action { get; private set; }
    }
}
