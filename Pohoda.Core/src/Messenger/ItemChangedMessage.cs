/*
 * Generic messenger message reporting an ItemActionEnum action applied to an item of type TItem.
 */
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using System;

namespace Pohoda.Core.Messenger
{
    public class ItemChangedMessage<TItem> : MvxMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        public ItemChangedMessage(object sender, ItemActionEnum action, TItem item) : base(sender)
        {
            Item = item;
            Action = action;
        }

        /// <summary>
        /// The setters are private, so item and action stay as they were given to the constructor.
        /// </summary>
        public TItem Item { get; private set; }
        public ItemActionEnum Action { get; private set; }
    }
}
