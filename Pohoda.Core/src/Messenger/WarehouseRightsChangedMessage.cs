/*
 * Messenger message with no payload; subscribers learn only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Messenger
{
    public class WarehouseRightsChangedMessage : MvxMessage
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sender">Vyvolavatel.</param>
		public WarehouseRightsChangedMessage(object sender) : base(sender)
        {
        }
    }
}
