/*
 * Immutable pair of a transferred quantity and the coefficient that scales it, captured at
 * construction together with the negative-stock flag from an
 * ItemTemplateCalculationQuantityHolder.
 */
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Core.DataTypes
{
    public class ItemTemplateTransferredQuantityHolder
    {
        public decimal TransferredQuantity { get; }
        public decimal TransferQuantityCoefficient { get; }
        /// <summary>
        /// The product of quantity and coefficient; 4 transferred with a coefficient of 2.5 gives
        /// 10.
        /// </summary>
        public decimal EffectiveTransferredQuantity => TransferredQuantity * TransferQuantityCoefficient;
        public bool IsAllowStockNegativeAvailableQuantity { get; }

        public ItemTemplateTransferredQuantityHolder(decimal transferredQuantity, ItemTemplateCalculationQuantityHolder itemTemplateCalculationQuantityHolder)
        {
            // Throws NullReferenceException when the holder is null.
            TransferQuantityCoefficient = (decimal)itemTemplateCalculationQuantityHolder.TransferQuantityCoefficient;
            TransferredQuantity = transferredQuantity;
            IsAllowStockNegativeAvailableQuantity = itemTemplateCalculationQuantityHolder.IsAllowStockNegativeAvailableQuantity;
        }
    }
}
