using System.Collections.Generic;

namespace Pohoda.Core.DataTypes
{
    /// <summary>
    /// Available quantity results for an item template, with one entry per child item.
    /// </summary>
    public class ItemTemplateAvailableQuantityResult
    {
        /// <summary>
        /// Read-only reference created empty; callers add child results to it instead of replacing
        /// the list.
        /// </summary>
        public List<ChildItemTemplateAvailableQuantityResult> ChildItemTemplateAvailableQuantityResult { get; } = new List<ChildItemTemplateAvailableQuantityResult>();

        public decimal? PositiveAvailableQuantity { get; set; }

        public decimal? NegativeAvailableQuantity { get; set; }

        public bool ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity { get; set; }

        public bool HasPhReservedQuantity { get; set; }

        public ItemTemplateAvailableQuantityResult()
        {
            
        }

        /// <summary>
        /// The third argument is stored as-is in the Show... property even though its name says
        /// hide, so callers must pass the value they want shown.
        /// </summary>
        public ItemTemplateAvailableQuantityResult(decimal? positiveAvailableQuantity, 
            decimal? negativeAvailableQuantity, bool hideItemTemplateSuitOrCompleteIfHasChildItemWithNegativeAvailableQuantity)
        {
            PositiveAvailableQuantity = positiveAvailableQuantity;
            NegativeAvailableQuantity = negativeAvailableQuantity;
            ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity = hideItemTemplateSuitOrCompleteIfHasChildItemWithNegativeAvailableQuantity;
            // Always false here; set it after construction if there is reserved quantity.
            HasPhReservedQuantity = false;
        }
    }
}
