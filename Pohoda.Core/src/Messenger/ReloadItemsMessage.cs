/*
 * Messenger message with one optional flag, IsReloadingDueToInsufficientRights, which stays false
 * unless set after construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Messenger
{
    public class ReloadItemsMessage : MvxMessage
    {
		public bool IsReloadingDueToInsufficientRights { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sender">Vyvolavatel.</param>
		public ReloadItemsMessage(object sender) : base(sender)
        {
        }
    }
}
