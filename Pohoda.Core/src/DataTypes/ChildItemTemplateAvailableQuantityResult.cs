/*
 * Carries one child item's available quantity, an optional complete quantity and whether its
 * storage allows negative stock.
 */
namespace Pohoda.Core.DataTypes
{
    public class ChildItemTemplateAvailableQuantityResult
    {
        public bool IsFromNegativeStockQuantityAllowedStorage { get; set; }

        public int ChildAvailableQuantity { get; set; }

        public decimal? CompleteQuantity { get; set; }
    }
}
