/*
 * Lists how an item is registered: not at all, by serial number or by batch, with labels from
 * SharedStrings. The values are implicit, so None is 0, the default, and an unset value means
 * None.
 */
using System.ComponentModel.DataAnnotations;
using NativeSharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Display names come from shared localized resources.
    /// </summary>
    public enum RegistrationNumberType
    {
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.RegistrationNumberTypeNone))]
        None,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.RegistrationNumberTypeSerialNumber))]
        SerialNumber,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.RegistrationNumberTypeBatch))]
        Batch
    }
}
