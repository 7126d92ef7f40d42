/*
 * Messenger message carrying an item and an ItemActionEnum action.
 */
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using System;

namespace Pohoda.Core.Messenger
{
    /// <summary>
    /// ReceivedOrder here is a type parameter, not a concrete type, so any item type can be
    /// supplied.
    /// </summary>
    public class InvoiceWithReceivedOrderBindingChangedMessage<ReceivedOrder> : MvxMessage
    {
        /// <summary>
        /// Both setters are private, so these values are set only in the constructor.
        /// </summary>
        public ReceivedOrder Item { get; private set; }
        public ItemActionEnum Action { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        public InvoiceWithReceivedOrderBindingChangedMessage(object sender, ItemActionEnum action, ReceivedOrder item) : base(sender)
        {
            Item = item;
            Action = action;
        }
    }
}
