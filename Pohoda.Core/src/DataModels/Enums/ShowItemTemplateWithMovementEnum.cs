/*
 * Gives the three choices for filtering item templates by movement: no filter, only with movement,
 * or only without. The explicit values 0 to 2 fix each choice's number regardless of member order,
 * and 0 is the default.
 */
using System.ComponentModel.DataAnnotations;
using NativeSharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// None is shown as not selected, meaning no movement filter.
    /// </summary>
    public enum ShowItemTemplateWithMovementEnum
    {
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.NotSelected))]
        None = 0,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.ItemTemplateWithMovement))]
        ItemTemplateWithMovement = 1,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.ItemTemplateWithoutMovement))]
        ItemTemplateWithoutMovement = 2
    }
}
