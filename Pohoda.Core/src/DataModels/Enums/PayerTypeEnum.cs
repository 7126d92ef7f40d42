/*
 * Flags; VatPayer | NaturalPerson gives 3, and NotVatPayer is zero.
 */
using System;

namespace Pohoda.Core.DataModels.Enums
{
    [Flags]
    public enum PayerTypeEnum
    {
        NotVatPayer = 0,
        VatPayer = 1,
        NaturalPerson = 2
    }
}
