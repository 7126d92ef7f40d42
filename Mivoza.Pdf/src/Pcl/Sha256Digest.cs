/*
 * Computes SHA-256 digests of byte ranges. ComputeDigest resets state, feeds the input through
 * UpdateBytes, then DoFinal pads and writes h0 to h7 big-endian into a 32-byte array. Bytes gather
 * in wordBuffer until four form a word, and words fill the first 16 slots of words. The sixteenth
 * word triggers ProcessBlock, which runs the 64 rounds and adds the result into h0 to h7. Every
 * call rewrites these fields, so concurrent calls on one instance would share them.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	internal class Sha256Digest : DigestAlgorithm
	{
		private const int DigestSize = 32;
		private uint h0;
		private uint h1;
		private uint h2;
		private uint h3;
		private uint h4;
		private uint h5;
		private uint h6;
		private uint h7;
		/// <summary>
		/// Message schedule: slots 0 to 15 take a block's words, and ProcessBlock fills slots 16 to
		/// 63.
		/// </summary>
		private uint[] words;
		/// <summary>
		/// Number of words already placed in the current block, from 0 to 15.
		/// </summary>
		private int wordOffset;
		private byte[] wordBuffer;
		/// <summary>
		/// Bytes held in wordBuffer; it stays below 4 because a full buffer is processed at once.
		/// </summary>
		private int wordBufferOffset;
		/// <summary>
		/// Total input bytes so far; Finish turns it into the bit length written into the last
		/// block.
		/// </summary>
		private long byteCount;
		internal Sha256Digest()
		{
			Reset();
		}
		/// <summary>
		/// One constant per round, indexed by the same round counter that indexes words in
		/// ProcessBlock.
		/// </summary>
		private static readonly uint[] RoundConstants = new uint[]
		{
			1116352408u, 1899447441u, 3049323471u, 3921009573u, 961987163u, 1508970993u, 2453635748u, 2870763221u, 3624381080u, 310598401u, 607225278u, 1426881987u,
			1925078388u, 2162078206u, 2614888103u, 3248222580u, 3835390401u, 4022224774u, 264347078u, 604807628u, 770255983u, 1249150122u, 1555081692u, 1996064986u,
			2554220882u, 2821834349u, 2952996808u, 3210313671u, 3336571891u, 3584528711u, 113926993u, 338241895u, 666307205u, 773529912u, 1294757372u, 1396182291u,
			1695183700u, 1986661051u, 2177026350u, 2456956037u, 2730485921u, 2820302411u, 3259730800u, 3345764771u, 3516065817u, 3600352804u, 4094571909u, 275423344u,
			430227734u, 506948616u, 659060556u, 883997877u, 958139571u, 1322822218u, 1537002063u, 1747873779u, 1955562222u, 2024104815u, 2227730452u, 2361852424u,
			2428436474u, 2756734187u, 3204031479u, 3329325298u
		};
		/// <summary>
		/// Allocates fresh buffers and loads the initial hash state, so every ComputeDigest
		/// call hashes its input independently.
		/// </summary>
		private void Reset()
		{
			wordBuffer = new byte[4];
			words = new uint[64];
			h0 = 1779033703u;
			h1 = 3144134277u;
			h2 = 1013904242u;
			h3 = 2773480762u;
			h4 = 1359893119u;
			h5 = 2600822924u;
			h6 = 528734635u;
			h7 = 1541459225u;
			wordOffset = 0;
			wordBufferOffset = 0;
			byteCount = 0L;
		}
		/// <summary>
		/// Hashes only length bytes starting at offset and returns a new 32-byte array on each
		/// call.
		/// </summary>
		internal override byte[] ComputeDigest(byte[] input, int offset, int length)
		{
			byte[] digest = new byte[DigestSize];
			Reset();

			UpdateBytes(input, offset, length);
			DoFinal(digest, 0);
			return digest;
		}
		private uint ReadUInt32(byte[] buffer, int offset)
		{
			// Reads big-endian, so bytes 01 02 03 04 give 0x01020304.
			uint value = (uint)((uint)buffer[offset] << 24);
			value |= (uint)buffer[offset + 1] << 16;
			value |= (uint)buffer[offset + 2] << 8;
			value |= (uint)buffer[offset + 3];
			return value;
		}
		internal void WriteUInt32(uint value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
		private void UpdateByte(byte value)
		{
			byte[] target = wordBuffer;
			int position;
			// Stores the byte and advances the offset. Four buffered bytes become one word, and
			// the buffer is emptied.
			this.wordBufferOffset = (position = this.wordBufferOffset) + 1;
			target[position] = value;
			if (this.wordBufferOffset == this.wordBuffer.Length)
			{
				ProcessWord(this.wordBuffer, 0);
				this.wordBufferOffset = 0;
			}
			this.byteCount += 1L;
		}
		private void UpdateBytes(byte[] input, int offset, int length)
		{
			// Completes any partly filled word byte by byte, so whole words can then be read
			// straight from input.
			while (this.wordBufferOffset != 0 && length > 0)
			{
				this.UpdateByte(input[offset]);
				offset++;
				length--;
			}
			// The test is > rather than >=, so the last 4 bytes always go through UpdateByte. With
			// an empty buffer, length 9 gives two direct words and 1 byte, and length 8 gives one
			// word and 4 bytes.
			while (length > this.wordBuffer.Length)
			{
				this.ProcessWord(input, offset);
				offset += this.wordBuffer.Length;
				length -= this.wordBuffer.Length;
				this.byteCount += (long)this.wordBuffer.Length;
			}
			for (; length > 0; length--)
			{
				this.UpdateByte(input[offset]);
				offset++;
			}
		}
		private void Finish()
		{
			// The bit length is taken before the padding bytes raise byteCount. For 5 input bytes
			// it is 40; 0x80 lands in byte 6, and two zeros complete the second word.
			long bitLength = this.byteCount << 3;
			this.UpdateByte(128);
			while (this.wordBufferOffset != 0)
			{
				this.UpdateByte(0);
			}
			this.ProcessLength(bitLength);
			this.ProcessBlock();
		}
		private void ProcessWord(byte[] input, int offset)
		{
			this.words[this.wordOffset] = this.ReadUInt32(input, offset);
			if (++this.wordOffset == 16)
			{
				this.ProcessBlock();
			}
		}
		private void ProcessLength(long bitLength)
		{
			// When wordOffset is 15, slot 14 is already filled, so that block is processed first
			// and the length goes into a fresh, zeroed block.
			if (this.wordOffset > 14)
			{
				this.ProcessBlock();
			}
			// Writes the 64-bit length with its high half in slot 14; Finish then processes this
			// final block.
			this.words[14] = (uint)((ulong)bitLength >> 32);
			this.words[15] = (uint)bitLength;
		}
		private int DoFinal(byte[] output, int offset)
		{
			this.Finish();

			this.WriteUInt32(this.h0, output, offset);
			this.WriteUInt32(this.h1, output, offset + 4);
			this.WriteUInt32(this.h2, output, offset + 8);
			this.WriteUInt32(this.h3, output, offset + 12);
			this.WriteUInt32(this.h4, output, offset + 16);
			this.WriteUInt32(this.h5, output, offset + 20);
			this.WriteUInt32(this.h6, output, offset + 24);
			this.WriteUInt32(this.h7, output, offset + 28);
			return DigestSize;
		}
		private void ProcessBlock()
		{
			int i;
			for (i = 16; i <= 63; i++)
			{
				this.words[i] = Sha256Digest.Sigma1(this.words[i - 2]) + this.words[i - 7] + Sha256Digest.Sigma0(this.words[i - 15]) + this.words[i - 16];
			}
			uint stateA = this.h0;
			uint stateB = this.h1;
			uint stateC = this.h2;
			uint stateD = this.h3;
			uint stateE = this.h4;
			uint stateF = this.h5;
			uint stateG = this.h6;
			uint stateH = this.h7;
			int round = 0;
			// Each pass runs 8 rounds and rotates which variable plays each role instead of moving
			// values, so 8 passes give all 64 rounds.
			for (int group = 0; group < 8; group++)
			{
				stateH += Sha256Digest.Sum1Choice(stateE, stateF, stateG) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateD += stateH;
				stateH += Sha256Digest.Sum0Majority(stateA, stateB, stateC);
				round++;
				stateG += Sha256Digest.Sum1Choice(stateD, stateE, stateF) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateC += stateG;
				stateG += Sha256Digest.Sum0Majority(stateH, stateA, stateB);
				round++;
				stateF += Sha256Digest.Sum1Choice(stateC, stateD, stateE) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateB += stateF;
				stateF += Sha256Digest.Sum0Majority(stateG, stateH, stateA);
				round++;
				stateE += Sha256Digest.Sum1Choice(stateB, stateC, stateD) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateA += stateE;
				stateE += Sha256Digest.Sum0Majority(stateF, stateG, stateH);
				round++;
				stateD += Sha256Digest.Sum1Choice(stateA, stateB, stateC) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateH += stateD;
				stateD += Sha256Digest.Sum0Majority(stateE, stateF, stateG);
				round++;
				stateC += Sha256Digest.Sum1Choice(stateH, stateA, stateB) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateG += stateC;
				stateC += Sha256Digest.Sum0Majority(stateD, stateE, stateF);
				round++;
				stateB += Sha256Digest.Sum1Choice(stateG, stateH, stateA) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateF += stateB;
				stateB += Sha256Digest.Sum0Majority(stateC, stateD, stateE);
				round++;
				stateA += Sha256Digest.Sum1Choice(stateF, stateG, stateH) + Sha256Digest.RoundConstants[round] + this.words[round];
				stateE += stateA;
				stateA += Sha256Digest.Sum0Majority(stateB, stateC, stateD);
				round++;
			}
			this.h0 += stateA;
			this.h1 += stateB;
			this.h2 += stateC;
			this.h3 += stateD;
			this.h4 += stateE;
			this.h5 += stateF;
			this.h6 += stateG;
			this.h7 += stateH;
			// Zeroing the first 16 slots lets padded blocks rely on unfilled words being zero
			// before the length is written.
			this.wordOffset = 0;
			Array.Clear(this.words, 0, 16);
		}
		private static uint Sum1Choice(uint x, uint y, uint z)
		{
			// Sum of three rotations of x, plus a choice function that takes each bit from y where
			// x is 1 and from z where x is 0.
			return ((x >> 6 | x << 26) ^ (x >> 11 | x << 21) ^ (x >> 25 | x << 7)) + ((x & y) ^ (~x & z));
		}
		private static uint Sum0Majority(uint x, uint y, uint z)
		{
			// Sum of three rotations of x, plus a majority function that sets each bit to the
			// value shared by at least two of x, y and z.
			return ((x >> 2 | x << 30) ^ (x >> 13 | x << 19) ^ (x >> 22 | x << 10)) + ((x & y) ^ (x & z) ^ (y & z));
		}
		private static uint Sigma0(uint x)
		{
			// Used only when expanding the schedule: two rotations XORed with a plain right shift,
			// which drops the low bits instead of wrapping them.
			return (x >> 7 | x << 25) ^ (x >> 18 | x << 14) ^ x >> 3;
		}
		private static uint Sigma1(uint x)
		{
			return (x >> 17 | x << 15) ^ (x >> 19 | x << 13) ^ x >> 10;
		}
	}
}
