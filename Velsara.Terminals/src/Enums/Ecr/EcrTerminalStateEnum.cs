/*
 * Lists the states a terminal can report. Each member's Description is the single digit equal to
 * its own value, so Idle (0) carries "0" and CardInserted (9) carries "9".
 */
using Velsara.Common.Attributes;
using System.ComponentModel;

namespace Velsara.Terminals.Enums.Ecr
{
    internal enum EcrTerminalStateEnum
    {
        [Description("0")]
        Idle = 0,
        [Description("1")]
        WaitingForCard = 1,
        [Description("2")]
        WaitingForPin = 2,
        [Description("3")]
        WaitingForBankTransaction = 3,
        [Description("4")]
        CvmProcessing = 4,
        [Description("5")]
        KeyInput = 5,
        [Description("6")]
        Running = 6,
        [Description("7")]
        Menu = 7,
        [Description("8")]
        AfterReadCard = 8,
        [Description("9")]
        CardInserted = 9
    }
}
