/*
 * Sale voucher kinds numbered from 1, each bound by its Display attribute to a localized name in
 * the shared strings resource.
 */
using System.ComponentModel.DataAnnotations;
using NativeSharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.DataModels.Enums
{
    public enum SaleVoucherType
    {
        /// <summary>
        /// Name holds a resource key that is looked up in NativeSharedStrings.
        /// </summary>
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.SaleVoucherType_SaleVoucher))]
        SaleVoucher = 1,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.SaleVoucherType_Deposit))]
        Deposit = 2,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.SaleVoucherType_Withdrawal))]
        Withdrawal = 3
    }
}
