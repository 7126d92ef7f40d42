/*
 * Reads bit fields most significant bit first from a stream. currentByte holds the byte in use,
 * and bitsLeft counts its low bits that are still unread. ReadBits takes bytes from the stream
 * only when those buffered bits run out.
 */
using System.ComponentModel;
using System.IO;

namespace Mivoza.Pdf.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BitStreamReader
	{
		protected Stream stream;
		private int bitsLeft;
		private int currentByte;
		internal BitStreamReader()
		{
		}
		public BitStreamReader(Stream stream)
		{
			this.stream = stream;
		}
		internal long BitsRemaining
		{
			get
			{
				// Counts each unread stream byte as 8 bits, plus the bits still buffered. This
				// needs a stream that supports Length and Position.
				return (this.stream.Length - this.stream.Position) * 8L + (long)this.bitsLeft;
			}
		}
		public bool NoMoreData
		{
			get
			{
				return this.bitsLeft == 0 || this.currentByte == -1;
			}
		}

		public bool MoreData
		{
			get
			{
				return this.bitsLeft != 0 && this.currentByte != -1;
			}
		}
		internal virtual void SetStream(Stream stream)
		{
			this.stream = stream;
		}
		public virtual int ReadBits(int bitCount)
		{
			int result;
			// With currentByte 0xB5 and bitsLeft 3, ReadBits(2) sets bitsLeft to 1 and returns
			// (0xB5 >> 1) & 3 = 2.
			if (bitCount <= this.bitsLeft)
			{
				this.bitsLeft -= bitCount;
				result = this.currentByte >> this.bitsLeft & (1 << bitCount) - 1;
			}
			else
			{
				// Takes the buffered low bits first, then whole bytes, then the top bits of one
				// more byte, which stays buffered. For example, 3 buffered bits and ReadBits(12)
				// take 3, then 8, then 1 bit, and leave bitsLeft at 7.
				result = (this.currentByte & (1 << this.bitsLeft) - 1);
				bitCount -= this.bitsLeft;
				this.bitsLeft = 0;
				while (bitCount > 8)
				{
					result = (result << 8 | (int)((byte)this.stream.ReadByte()));
					bitCount -= 8;
				}
				if (bitCount > 0)
				{
					this.currentByte = this.stream.ReadByte();
					this.bitsLeft = 8 - bitCount;
					result = (result << bitCount | this.currentByte >> this.bitsLeft);
				}
			}
			return result;
		}
	}
}
