/*
 * Total and delivered quantities for an item template; UnDeliveredQuantity is their difference, so
 * 10 and 4 give 6, and it goes negative when more was delivered.
 */
using System;

namespace Pohoda.Core.DataTypes
{
    public class ItemTemplateUndeliveredQuantityInfo
    {
        public Guid ItemTemplateGuid { get; set; }

        public decimal TotalQuantity { get; set; }

        public decimal DeliveredQuantity { get; set; }

        public decimal UnDeliveredQuantity => TotalQuantity - DeliveredQuantity;
    }
}
