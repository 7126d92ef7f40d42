/*
 * Lists the transaction types exchanged with the terminal. The Description holds the two-character
 * identifier, zero-padded below ten, so Initialization (2) carries "02". The values are not
 * contiguous and are mostly chosen to read like the identifier itself.
 */
using Velsara.Common.Attributes;
using System.ComponentModel;

namespace Velsara.Terminals.Enums.Ecr
{
    internal enum EcrTransactionIdentifierEnum
    {
        /// <summary>
        /// Its leading zero exists only in the Description: formatting the integer 2 gives "2", not
        /// "02".
        /// </summary>
        [Description("02")]
        Initialization = 2,
        [Description("04")]
        Restart = 4,
        [Description("06")]
        Handshake = 6,
        [Description("07")]
        BasicTerminalSettings = 7,
        [Description("20")]
        StatusInformation = 20,
        [Description("21")]
        Settlement = 21,
        [Description("23")]
        ServiceFunction = 26,
        [Description("28")]
        Subtotals = 28,
        [Description("30")]
        SetLanguage = 30,
        [Description("40")]
        ClearJournal = 40,
        [Description("43")]
        RepeatLastMessage= 43,
        [Description("75")]
        CardSwipe = 75,
        [Description("76")]
        CardService = 76,
        [Description("77")]
        CardAbort = 77,
        [Description("78")]
        CardHash = 78
    }
}
