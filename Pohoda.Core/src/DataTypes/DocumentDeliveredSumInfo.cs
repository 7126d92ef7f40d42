/*
 * Pairs a document id with its delivered quantity.
 */
using System;

namespace Pohoda.Core.DataTypes
{
    public class DocumentDeliveredSumInfo
    {
        public Guid DocumentId { get; set; }

        public decimal DeliveredQuantity { get; set; }
    }
}
