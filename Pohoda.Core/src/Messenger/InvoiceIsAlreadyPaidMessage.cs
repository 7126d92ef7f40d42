/*
 * Messenger message with no data of its own; subscribers learn only its type and its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Messenger
{
    public class InvoiceIsAlreadyPaidMessage : MvxMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        public InvoiceIsAlreadyPaidMessage(object sender) : base(sender)
        {
        }
    }
}
