/*
 * Reads big-endian integers and the fixed-point formats of font tables from a stream, using a
 * caller-supplied scratch buffer of at least four bytes.
 */
namespace Mivoza.Pdf.Services
{
  using System.ComponentModel;

  using System.IO;

  using System.Linq;


// raw number reading from stream
	[EditorBrowsable (EditorBrowsableState.Never)]
	public class PdfNumberReader
	{
		public static int ReadByte (Stream stream) {
			return (stream.ReadByte ());
		}

		/// <summary>
		/// The top two bits form a signed integer and the low 14 bits a fraction over 16384. 0x7000
		/// gives 1 + 0.75 = 1.75; 0xC000 has its sign bit set, is extended to -1, and gives -1.0.
		/// </summary>
		public static double ReadF2Dot14 (Stream stream, byte[] buffer) {
			ushort raw = ReadUShort (stream, buffer);
			ushort integerPart = ((ushort)(raw >> 14));
			if ((integerPart & 2) == 2) {
				integerPart |= 65534;
			}

			short signedIntegerPart = ((short)integerPart);
			return (signedIntegerPart + ((float)((raw & 16383)) / 16384f));
		}

		public static uint ReadUInt (Stream stream, byte[] buffer) {
			return (uint)ReadInt (stream, buffer);
		}

		public static int ReadInt (Stream stream, byte[] buffer) {
			stream.Read (buffer, 0, 4);
			return ((buffer [0] << 24) + (buffer [1] << 16) + (buffer [2] << 8) + buffer [3]);
		}

		public static uint ReadUInt24 (Stream stream, byte[] buffer) {
			stream.Read (buffer, 0, 3);
			return (((uint)buffer [0] << 16) + ((uint)buffer [1] << 8) + buffer [2]);
		}

		/// <summary>
		/// Reads 16.16 fixed point, so 0x00018000 gives 1.5.
		/// </summary>
		public static double ReadFixed (Stream stream, byte[] buffer) {
			return ((float)ReadInt (stream, buffer) / 65536f);
		}

		public static ushort ReadUShort (Stream stream, byte[] buffer) {
			stream.Read (buffer, 0, 2);
			return ((ushort)((buffer [0] << 8) + buffer [1]));
		}

		public static short ReadShort (Stream stream, byte[] buffer) {
			return (short)ReadUShort (stream, buffer);
		}
	}
}
