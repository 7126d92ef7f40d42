/*
 * Delivered quantity summed for one received order.
 */
namespace Pohoda.Core.DataTypes
{
    using System;

    public class ReceivedOrderDeliveredSumInfo
    {
        public Guid ReceivedOrderGuid { get; set; }

        public decimal DeliveredQuantity { get; set; }

        /// <summary>
        /// Both fields are value types, so the copy shares nothing with the original and can be
        /// edited on its own.
        /// </summary>
        public ReceivedOrderDeliveredSumInfo Clone()
        {
            return new ReceivedOrderDeliveredSumInfo
            {
                ReceivedOrderGuid = ReceivedOrderGuid,
                DeliveredQuantity = DeliveredQuantity,
            };
        }
    }
}
