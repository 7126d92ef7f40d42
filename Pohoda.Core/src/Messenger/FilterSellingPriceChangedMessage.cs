/*
 * Messenger message carrying the guid of the selling price chosen in a filter.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace Pohoda.Core.Messenger
{
    public class FilterSellingPriceChangedMessage : MvxMessage
    {
        /// <summary>
        /// Read-only. The constructor takes the guid first and the sender second, unlike
        /// ClearSellingPriceListMessage.
        /// </summary>
        public Guid SelectedSellingPriceGuid { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        /// <param name="selectedSellingPriceGuid">Vybrana cenova hladina ve filtru.</param>
        public FilterSellingPriceChangedMessage(Guid selectedSellingPriceGuid, object sender) : base(sender)
        {
            SelectedSellingPriceGuid = selectedSellingPriceGuid;
        }
    }
}
