/*
 * Numeric values match the one-digit Description codes, 0 and 5.
 */
using System.ComponentModel;

namespace Velsara.Terminals.Enums.Ecr
{
    internal enum EcrDataHeaderMessageTypeEnum
    {
        [Description("0")] Request = 0,

        [Description("5")] Response = 5
    }
}
