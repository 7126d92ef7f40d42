/*
 * Maps seven card service kinds to one-letter codes held in Description attributes. The numeric
 * values 1 to 7 are independent of those letters.
 */
using System.ComponentModel;

namespace Velsara.Terminals.Enums.Ecr
{
    internal enum EcrCardServiceReferenceNumberEnum
    {
        [Description("A")] Preauthorization = 1,

        [Description("C")] CompletePreauthorization = 2,

        [Description("D")] Recharge = 3,

        [Description("F")] AvaialbleFunds = 4,

        [Description("P")] Sale = 5,

        [Description("R")] Refund = 6,

        [Description("X")] Reversal = 7
    }
}
