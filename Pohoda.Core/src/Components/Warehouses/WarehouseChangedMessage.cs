using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Components.Warehouses
{
    /// <summary>
    /// Published, with the navigation as sender, after a warehouse navigation has saved its filter.
    /// </summary>
    public class WarehouseChangedMessage : MvxMessage
    {
        public WarehouseChangedMessage(object sender)
            : base(sender)
        {
        }
    }
}
