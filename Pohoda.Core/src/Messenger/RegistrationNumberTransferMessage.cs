/*
 * MultiPickerMessage specialised for TransferredRegistrationNumberInfo items. The constructor
 * forwards sender, items and parent guid unchanged and adds nothing of its own, so FromStaticCache
 * and Position come from the base type.
 */
using Pohoda.Core.DataModels;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Messenger
{
    public class RegistrationNumberTransferMessage : MultiPickerMessage<TransferredRegistrationNumberInfo>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        /// <param name="items">Vybrane polozky.</param>
        /// <param name="parentGuid">Guid asociovaneho objektu.</param>
        public RegistrationNumberTransferMessage(object sender, List<TransferredRegistrationNumberInfo> items, Guid parentGuid) : base(sender, items, parentGuid)
        {
        }
    }
}
