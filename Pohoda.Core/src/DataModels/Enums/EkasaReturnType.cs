/*
 * Lists the return kinds an Ekasa item can carry, each labelled from SharedStrings. The values are
 * implicit (None 0, PackageReturn 1, VoucherReturn 2), so a member added anywhere but the end
 * shifts the numbers of the members after it.
 */
using System.ComponentModel.DataAnnotations;
using NativeSharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Display names come from shared localized resources through the Display attribute.
    /// </summary>
    public enum EkasaReturnType
    {
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.EkasaItemReturnTypeNone))]
        None,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.EkasaItemReturnTypePackageReturn))]
        PackageReturn,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.EkasaItemReturnTypeVoucherReturn))]
        VoucherReturn
    }
}
