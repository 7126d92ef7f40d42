using Pohoda.Core.DataModels;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Messenger
{
    /// <summary>
    /// Carries item templates picked in a multi-picker back to the object identified by parentGuid.
    /// </summary>
    public class ItemTemplateMessage : MultiPickerMessage<TransferredItemTemplateInfo>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        /// <param name="items">Vybrane polozky.</param>
        /// <param name="parentGuid">Guid asociovaneho objektu.</param>
        public ItemTemplateMessage(object sender, List<TransferredItemTemplateInfo> items, Guid parentGuid) : base(sender, items, parentGuid)
        {
        }
    }
}
