/*
 * Guid paired with a nullable negative-stock flag, where null holds no value.
 */
namespace Pohoda.Core.DataTypes
{
    using System;

    public class StorageNegativeStockQuantityAllowed
    {
        public Guid Guid { get; set; }

        public bool? IsNegativeStockQuantityAllowed { get; set; }
    }
}
