/*
 * Accounting mode flags; Podvojne is 0, so HasFlag(Podvojne) is always true.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels.Enums
{
    [Flags]
    public enum AccountancyTypeEnum
    {
        Podvojne,
        DanovaEvidence
    }
}
