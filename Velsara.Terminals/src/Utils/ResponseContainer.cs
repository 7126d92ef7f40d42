/*
 * Pairs a terminal response with a flag named for a timeout; nothing in this class sets either
 * value.
 */
using Velsara.Terminals.Models.Responses;

namespace Velsara.Terminals.Utils
{
    class ResponseContainer
    {
        internal TerminalResponse Response { get; set; }

        internal bool Timeouted { get; set; }
    }
}
