/*
 * Messenger message that carries a text notification from its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Messenger
{
    public class ForceOnlineSaveMessage : MvxMessage
    {
        /// <summary>
        /// Set only by the constructor and read-only afterwards.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        /// <param name="message">Notifikace</param>
        public ForceOnlineSaveMessage(object sender, string message) : base(sender)
        {
            Message = message;
        }
    }
}
