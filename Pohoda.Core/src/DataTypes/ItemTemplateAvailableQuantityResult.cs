/*
 * Result of an item template's available-quantity calculation: positive and negative quantities, a
 * display flag, a reservation flag and per-child results.
 */
using System.Collections.Generic;

namespace Pohoda.Core.DataTypes
{
    public class ItemTemplateAvailableQuantityResult
    {
        /// <summary>
        /// Get-only and created with the object, so it is never null; callers fill it with Add.
        /// </summary>
        public List<ChildItemTemplateAvailableQuantityResult> ChildItemTemplateAvailableQuantityResult { get; } = new List<ChildItemTemplateAvailableQuantityResult>();

        public decimal? PositiveAvailableQuantity { get; set; }

        public decimal? NegativeAvailableQuantity { get; set; }

        public bool ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity { get; set; }

        public bool HasPhReservedQuantity { get; set; }

        /// <summary>
        /// Leaves both quantities null and both flags false.
        /// </summary>
        public ItemTemplateAvailableQuantityResult()
        {
            
        }

        /// <summary>
        /// Takes no reservation flag; HasPhReservedQuantity starts false and the child list starts
        /// empty.
        /// </summary>
        public ItemTemplateAvailableQuantityResult(decimal? positiveAvailableQuantity, 
            decimal? negativeAvailableQuantity, bool showItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity)
        {
            PositiveAvailableQuantity = positiveAvailableQuantity;
            NegativeAvailableQuantity = negativeAvailableQuantity;
            ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity = showItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity;
            HasPhReservedQuantity = false;
        }
    }
}
