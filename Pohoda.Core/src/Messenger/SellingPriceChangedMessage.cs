/*
 * Messenger message carrying the selected SellingPrice object.
 */
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Messenger
{
    public class SellingPriceChangedMessage : MvxMessage
    {
        /// <summary>
        /// Read-only. The constructor takes the price first and the sender second, the same order
        /// as FilterSellingPriceChangedMessage.
        /// </summary>
        public SellingPrice SelectedSellingPrice { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        /// <param name="selectedSellingPrice">Vybrana cenova hladina.</param>
        public SellingPriceChangedMessage(SellingPrice selectedSellingPrice, object sender) : base(sender)
        {
            SelectedSellingPrice = selectedSellingPrice;
        }
    }
}
