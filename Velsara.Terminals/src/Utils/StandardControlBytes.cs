/*
 * Gives nine standard ASCII control byte values names that code in this assembly can share.
 */
namespace Velsara.Terminals.Utils
{
    /// <summary>
    /// Because these are static readonly fields rather than constants, they cannot be used as
    /// switch case labels, so compare bytes with equality checks instead.
    /// </summary>
    internal static class StandardControlBytes
    {
        /// <summary>
        /// ASCII control characters used to frame and acknowledge terminal protocol messages.
        /// </summary>
        public static readonly byte ControlByteStx = 0x02;
        public static readonly byte ControlByteEtx = 0x03;
        public static readonly byte ControlByteEot = 0x04;
        public static readonly byte ControlByteEnq = 0x05;
        public static readonly byte ControlByteAck = 0x06;
        /// <summary>
        /// NAK (0x15) is listed before DLE (0x10), so the fields are not in numeric order.
        /// </summary>
        public static readonly byte ControlByteNak = 0x15;
        public static readonly byte ControlByteDle = 0x10;
        public static readonly byte ControlByteFs = 0x1C;
        public static readonly byte ControlByteGs = 0x1D;
    }
}
