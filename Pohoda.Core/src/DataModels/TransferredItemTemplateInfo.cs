/*
 * Transfer record for an item template that also carries per-registration-number transfer records
 * keyed by Guid.
 */
using System;
using System.Collections.Generic;

namespace Pohoda.Core.DataModels
{
    public class TransferredItemTemplateInfo : TransferredItemInfoBase<ItemTemplate>
    {
        /// <summary>
        /// Starts as an empty dictionary; the constructors that take a map replace it with the
        /// caller's own instance, so later edits on either side are shared, and a null argument
        /// leaves it null.
        /// </summary>
        public Dictionary<Guid, TransferredRegistrationNumberInfo> TransferredRegistrationNumberQuantityMap { get; } = new Dictionary<Guid, TransferredRegistrationNumberInfo>();

        public TransferredItemTemplateInfo(Guid id, decimal transferredQuantity) : base(id, transferredQuantity)
        {
        }

        public TransferredItemTemplateInfo(
            Guid id,
            decimal transferredQuantity,
            Dictionary<Guid, TransferredRegistrationNumberInfo> transferredRegistrationNumberQuantityMap)
        : base(id, transferredQuantity)
        {
            TransferredRegistrationNumberQuantityMap = transferredRegistrationNumberQuantityMap;
        }

        public TransferredItemTemplateInfo(
            ItemTemplate entity,
            decimal transferredQuantity,
            Dictionary<Guid, TransferredRegistrationNumberInfo> transferredRegistrationNumberQuantityMap)
        : base(entity, transferredQuantity)
        {
            TransferredRegistrationNumberQuantityMap = transferredRegistrationNumberQuantityMap;
        }

        /// <summary>
        /// This entity-only form keeps the empty map and a quantity of 0.
        /// </summary>
        public TransferredItemTemplateInfo(ItemTemplate entity) : base(entity)
        {
        }
    }
}
