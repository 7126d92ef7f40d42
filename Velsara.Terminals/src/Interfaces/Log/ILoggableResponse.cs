/*
 * Adds a terminal timestamp, which may be null, to a loggable message.
 */
using System;

namespace Velsara.Terminals.Interfaces.Log
{
    internal interface ILoggableResponse : ILoggableMessage
    {
        /// <summary>
        /// Terminal timestamp
        /// </summary>
        DateTimeOffset? TerminalTimestamp { get; }
    }
}
