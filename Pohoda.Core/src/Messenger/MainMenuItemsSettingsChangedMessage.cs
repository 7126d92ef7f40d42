/*
 * Messenger message with no payload; subscribers react to its type alone, and the sender is passed
 * to MvxMessage.
 */
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Messenger
{
    public class MainMenuItemsSettingsChangedMessage : MvxMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        public MainMenuItemsSettingsChangedMessage(object sender) : base(sender)
        {
        }
    }
}
