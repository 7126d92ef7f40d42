/*
 * Gives the direction of a cash transaction with localized labels. Because it is marked Flags,
 * Receipt | Issue gives 3, which has no member name or Display entry. The default 0 names neither
 * direction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using NativeSharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// typ pokladní transakce (1: Příjem, 2: Výdej)
    /// </summary>
    [Flags]
    public enum TransactionTypeEnum
    {
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.TransactionType_Receipt))]
        Receipt = 1,
        [Display(ResourceType = typeof(NativeSharedStrings), Name = nameof(NativeSharedStrings.TransactionType_Expense))]
        Issue = 2
    }
}
