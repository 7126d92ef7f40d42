/*
 * Framing bytes and the fixed header size, shared by request building and response parsing.
 */
namespace Velsara.Terminals.Constants
{
    class TerminalConstants
    {
        internal const byte MessageBegin = 0x02;
        internal const byte MessageEnd = 0x03;
        internal const byte DataFieldBegin = 0x1c;
        internal const byte GroupSeparator = 0x1d;
        /// <summary>
        /// Matches the header layout read by ResponseHeader: 1+1+2+8+12+4+4+4 bytes.
        /// </summary>
        internal const int HeaderLength = 36;
    }
}
