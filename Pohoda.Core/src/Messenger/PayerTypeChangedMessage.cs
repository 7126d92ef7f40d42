/*
 * Messenger message without payload; only its type and sender reach subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Messenger
{
    public class PayerTypeChangedMessage : MvxMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        public PayerTypeChangedMessage(object sender) : base(sender)
        {
        }
    }
}
