/*
 * Pairs an item template Guid with an invoice item quantity.
 */
namespace Pohoda.Core.DataTypes
{
    using System;

    public class UnsynchronizedReservedQuantityOfItemTemplateInfo
    {
        public Guid ItemTemplateGuid { get; set; }

        public decimal InvoiceItemQuantity { get; set; }
    }
}
