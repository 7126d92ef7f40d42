using System.Text;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// The single-byte codec of PDF syntax: each char is one byte (ISO 8859-1).
    /// </summary>
    internal static class ControlInfo
    {
        private static readonly ByteCodec codec = new ByteCodec();

        internal static ByteCodec IncreaseEmulator
        {
            get
            {
                return codec;
            }
        }

        internal class ByteCodec
        {
            internal byte[] CloneDialog(string text)
            {
                return Encoding.Latin1.GetBytes(text);
            }

            internal string FormatFile(byte[] buffer, int offset, int count)
            {
                return Encoding.Latin1.GetString(buffer, offset, count);
            }
        }
    }
}
