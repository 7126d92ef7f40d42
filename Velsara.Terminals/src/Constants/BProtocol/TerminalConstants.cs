/*
 * Byte values that begin and end a message and its data fields, plus the fixed header length of
 * 36.
 */
namespace Velsara.Terminals.Constants.BProtocol
{
	internal class TerminalConstants
	{
		internal const byte MessageBegin = 0x02;
		internal const byte MessageEnd = 0x03;
		internal const byte DataFieldBegin = 0x1C;
		internal const byte GroupSeparator = 0x1D;
		internal const int HeaderLength = 36;
	}
}
