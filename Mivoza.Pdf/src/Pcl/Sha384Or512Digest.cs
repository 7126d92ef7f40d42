/*
 * Computes a SHA-384 or SHA-512 digest of one byte range. UpdateBytes packs input bytes into
 * big-endian 64-bit words through an 8-byte staging buffer. Every 16 words it calls ProcessBlock,
 * which expands them into an 80-word schedule and folds that into the eight chaining words h0..h7.
 * Finish adds the 0x80 byte, the zero bytes and the two length words, then runs the last
 * compression. DoFinal writes the chaining words out big-endian and calls Reset, so the same
 * instance can hash the next message. All methods share these fields, so calls on one instance
 * must not overlap.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// SHA-384 or SHA-512, chosen by bitLength, with 8-byte big-endian words, 16-word blocks and 80
	/// rounds. Any other bitLength leaves the state zero.
	/// </summary>
	internal class Sha384Or512Digest : DigestAlgorithm
	{
		/// <summary>
		/// Chooses both the initial state in Reset and the output size in ComputeDigest and
		/// DoFinal; only 384 and 512 set a state.
		/// </summary>
		protected int bitLength;
		/// <summary>
		/// Holds the bytes of a word that is not yet complete; once all 8 are present they are read
		/// as one big-endian word.
		/// </summary>
		private byte[] wordBuffer;
		/// <summary>
		/// Count of bytes now staged in wordBuffer, from 0 to 7 between calls; it is 0 whenever the
		/// bytes fed so far are a multiple of 8.
		/// </summary>
		private int wordBufferOffset;
		/// <summary>
		/// Bytes hashed so far. The carry in Finish and ProcessBlock keeps this below 2^61, so
		/// multiplying by 8 stays within a long.
		/// </summary>
		private long byteCountLow;
		/// <summary>
		/// Takes the part of the byte count carried out of byteCountLow; each unit here stands for
		/// 2^61 bytes.
		/// </summary>
		private long byteCountHigh;
		/// <summary>
		/// h0..h7 are the chaining words: each ProcessBlock adds its working variables into them,
		/// and DoFinal writes them out in this order.
		/// </summary>
		internal ulong h0;
		internal ulong h1;
		internal ulong h2;
		internal ulong h3;
		internal ulong h4;
		internal ulong h5;
		internal ulong h6;
		internal ulong h7;
		/// <summary>
		/// Index in words where the next completed word is stored; reaching 16 triggers
		/// ProcessBlock, which sets it back to 0.
		/// </summary>
		private int wordOffset;
		/// <summary>
		/// Entries 0..15 hold the current block and 16..79 are rebuilt from them on every block;
		/// entries 0..15 are zero after each ProcessBlock, and Finish relies on that for its zero
		/// padding.
		/// </summary>
		private ulong[] words = new ulong[80];
		internal Sha384Or512Digest(int bitLength)
		{
			this.bitLength = bitLength;
			// The staging buffer must exist before Reset runs, because Reset clears it.
			this.wordBuffer = new byte[8];
			Reset();
		}
		/// <summary>
		/// One 64-bit constant per round, indexed by the same round counter as words in
		/// ProcessBlock.
		/// </summary>
		private static readonly ulong[] RoundConstants = new ulong[]
		{
			4794697086780616226uL, 8158064640168781261uL, 13096744586834688815uL, 16840607885511220156uL, 4131703408338449720uL, 6480981068601479193uL, 10538285296894168987uL, 12329834152419229976uL, 15566598209576043074uL, 1334009975649890238uL,
			2608012711638119052uL, 6128411473006802146uL, 8268148722764581231uL, 9286055187155687089uL, 11230858885718282805uL, 13951009754708518548uL, 16472876342353939154uL, 17275323862435702243uL, 1135362057144423861uL, 2597628984639134821uL,
			3308224258029322869uL, 5365058923640841347uL, 6679025012923562964uL, 8573033837759648693uL, 10970295158949994411uL, 12119686244451234320uL, 12683024718118986047uL, 13788192230050041572uL, 14330467153632333762uL, 15395433587784984357uL,
			489312712824947311uL, 1452737877330783856uL, 2861767655752347644uL, 3322285676063803686uL, 5560940570517711597uL, 5996557281743188959uL, 7280758554555802590uL, 8532644243296465576uL, 9350256976987008742uL, 10552545826968843579uL,
			11727347734174303076uL, 12113106623233404929uL, 14000437183269869457uL, 14369950271660146224uL, 15101387698204529176uL, 15463397548674623760uL, 17586052441742319658uL, 1182934255886127544uL, 1847814050463011016uL, 2177327727835720531uL,
			2830643537854262169uL, 3796741975233480872uL, 4115178125766777443uL, 5681478168544905931uL, 6601373596472566643uL, 7507060721942968483uL, 8399075790359081724uL, 8693463985226723168uL, 9568029438360202098uL, 10144078919501101548uL,
			10430055236837252648uL, 11840083180663258601uL, 13761210420658862357uL, 14299343276471374635uL, 14566680578165727644uL, 15097957966210449927uL, 16922976911328602910uL, 17689382322260857208uL, 500013540394364858uL, 748580250866718886uL,
			1242879168328830382uL, 1977374033974150939uL, 2944078676154940804uL, 3659926193048069267uL, 4368137639120453308uL, 4836135668995329356uL, 5532061633213252278uL, 6448918945643986474uL, 6902733635092675308uL, 7801388544844847127uL
		};
		internal override byte[] ComputeDigest(byte[] input, int offset, int length)
		{
			// The digest is 48 bytes for 384 and 64 bytes for 512. There is no reset here first;
			// reset happens at the end of UpdateActivity.
			byte[] digest = new byte[this.bitLength / 8];
			UpdateBytes(input, offset, length);
			// DoFinal pads, writes bitLength / 8 bytes into digest and resets, so a second
			// ComputeDigest call on this instance starts a fresh message.
			DoFinal(digest, 0);
			return digest;
		}
		/// <summary>
		/// Builds a word from two 32-bit halves, first byte most significant: bytes 00 00 00 01 00
		/// 00 00 02 give 0x0000000100000002. Eight bytes must be readable from offset.
		/// </summary>
		internal ulong ReadUInt64(byte[] buffer, int offset)
		{
			uint high = (uint)((uint)buffer[offset] << 24);
			high |= (uint)buffer[offset + 1] << 16;
			high |= (uint)buffer[offset + 2] << 8;
			high |= (uint)buffer[offset + 3];
			uint low = (uint)((uint)buffer[offset + 4] << 24);
			low |= (uint)buffer[offset + 5] << 16;
			low |= (uint)buffer[offset + 6] << 8;
			low |= (uint)buffer[offset + 7];
			return (ulong)high << 32 | (ulong)low;
		}
		/// <summary>
		/// Inverse of ReadUInt64: the most significant byte goes first, so 0x0102030405060708 is
		/// written as 01 02 03 04 05 06 07 08.
		/// </summary>
		internal void WriteUInt64(ulong value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)(value >> 56);
			buffer[offset + 1] = (byte)(value >> 48);
			buffer[offset + 2] = (byte)(value >> 40);
			buffer[offset + 3] = (byte)(value >> 32);
			buffer[offset + 4] = (byte)(value >> 24);
			buffer[offset + 5] = (byte)(value >> 16);
			buffer[offset + 6] = (byte)(value >> 8);
			buffer[offset + 7] = (byte)value;
		}
		/// <summary>
		/// Feeds bytes in three phases: it first completes any partly staged word, then reads whole
		/// words straight from input, then stages what remains. For example, with 5 bytes staged
		/// and length 20, three bytes complete a word, two words are read directly (17 and 9 are
		/// both above 8), and the last byte is staged.
		/// </summary>
		internal void UpdateBytes(byte[] input, int offset, int length)
		{
			// Runs only while a partial word is pending, so the direct loop below always starts on
			// a word boundary.
			while (this.wordBufferOffset != 0 && length > 0)
			{
				byte[] target = this.wordBuffer;
				int position;
				this.wordBufferOffset = (position = this.wordBufferOffset) + 1;
				target[position] = input[offset];
				if (this.wordBufferOffset == this.wordBuffer.Length)
				{
					this.words[this.wordOffset] = this.ReadUInt64(this.wordBuffer, 0);
					if (++this.wordOffset == 16)
					{
						this.ProcessBlock();
					}
					this.wordBufferOffset = 0;
				}
				// The count is kept in bytes; Finish turns it into bits.
				this.byteCountLow += 1L;
				offset++;
				length--;
			}
			// As in the 32-bit variant, strict '>' sends an exact final 8 bytes through the byte
			// path.
			while (length > this.wordBuffer.Length)
			{
				// Reads from the caller's array without copying into wordBuffer.
				this.words[this.wordOffset] = this.ReadUInt64(input, offset);
				if (++this.wordOffset == 16)
				{
					this.ProcessBlock();
				}
				offset += this.wordBuffer.Length;
				length -= this.wordBuffer.Length;
				this.byteCountLow += (long)this.wordBuffer.Length;
			}
			// At most 8 bytes reach this loop; any that complete a word are stored at once, and
			// the rest stay staged for the next call or for Finish.
			for (; length > 0; length--)
			{
				byte[] target = this.wordBuffer;
				int position;
				this.wordBufferOffset = (position = this.wordBufferOffset) + 1;
				target[position] = input[offset];
				if (this.wordBufferOffset == this.wordBuffer.Length)
				{
					this.words[this.wordOffset] = this.ReadUInt64(this.wordBuffer, 0);
					if (++this.wordOffset == 16)
					{
						this.ProcessBlock();
					}
					this.wordBufferOffset = 0;
				}
				this.byteCountLow += 1L;
				offset++;
			}
		}
		/// <summary>
		/// Pads the message and runs the final compression: one 0x80 byte, zero bytes up to the
		/// next word boundary, and then the length in words 14 and 15.
		/// </summary>
		internal void Finish()
		{
			// Moves the bits above 2^61 into the high counter, so that byteCountLow << 3 cannot
			// overflow. For example, a count of 2^61 + 5 becomes high += 1 and low = 5.
			if (this.byteCountLow > 2305843009213693951L)
			{
				this.byteCountHigh += (long)((ulong)this.byteCountLow >> 61);
				this.byteCountLow &= 2305843009213693951L;
			}
			// bitLengthHigh holds the carried byte count as it is. It is not shifted into bit
			// units.
			long bitLengthLow = this.byteCountLow << 3;
			long bitLengthHigh = this.byteCountHigh;
			byte[] target = this.wordBuffer;
			int position;
			this.wordBufferOffset = (position = this.wordBufferOffset) + 1;
			// The marker byte goes through the same staging path as input, so it lands in the next
			// free byte of the current word.
			target[position] = 128;
			if (this.wordBufferOffset == this.wordBuffer.Length)
			{
				this.words[this.wordOffset] = this.ReadUInt64(this.wordBuffer, 0);
				if (++this.wordOffset == 16)
				{
					this.ProcessBlock();
				}
				this.wordBufferOffset = 0;
			}
			// The count changes from here on do not affect the length, because both length words
			// were already captured.
			this.byteCountLow += 1L;
			// Zero-fills the rest of the current word; if the 0x80 byte completed a word,
			// wordBufferOffset is already 0 and nothing is added. Whole words between wordOffset
			// and 13 are not written, since they are already zero after Reset or ProcessBlock.
			while (this.wordBufferOffset != 0)
			{
				byte[] padTarget = this.wordBuffer;
				int padPosition;
				this.wordBufferOffset = (padPosition = this.wordBufferOffset) + 1;
				padTarget[padPosition] = 0;
				if (this.wordBufferOffset == this.wordBuffer.Length)
				{
					this.words[this.wordOffset] = this.ReadUInt64(this.wordBuffer, 0);
					if (++this.wordOffset == 16)
					{
						this.ProcessBlock();
					}
					this.wordBufferOffset = 0;
				}
				this.byteCountLow += 1L;
			}
			// The 128-bit length needs words 14 and 15. If the padding has gone past word 14, the
			// block is compressed first.
			if (this.wordOffset > 14)
			{
				// For example, if wordOffset is 15 after padding, this block is compressed, and
				// the length then goes into a fresh block whose words 0..13 are all zero.
				this.ProcessBlock();
			}
			this.words[14] = (ulong)bitLengthHigh;
			this.words[15] = (ulong)bitLengthLow;
			this.ProcessBlock();
		}
		/// <summary>
		/// Returns the instance to the empty-message state; the constructor and DoFinal both call
		/// it.
		/// </summary>
		internal void Reset()
		{
			this.wordOffset = 0;
			Array.Clear(this.words, 0, this.words.Length);
			this.byteCountLow = 0L;
			this.byteCountHigh = 0L;
			this.wordBufferOffset = 0;
			Array.Clear(this.wordBuffer, 0, this.wordBuffer.Length);
			// The initial state differs between 384 and 512. The compression step is shared.
			if (this.bitLength == 384)
			{
				this.h0 = 14680500436340154072uL;
				this.h1 = 7105036623409894663uL;
				this.h2 = 10473403895298186519uL;
				this.h3 = 1526699215303891257uL;
				this.h4 = 7436329637833083697uL;
				this.h5 = 10282925794625328401uL;
				this.h6 = 15784041429090275239uL;
				this.h7 = 5167115440072839076uL;
			}
			if (this.bitLength == 512)
			{
				this.h0 = 7640891576956012808uL;
				this.h1 = 13503953896175478587uL;
				this.h2 = 4354685564936845355uL;
				this.h3 = 11912009170470909681uL;
				this.h4 = 5840696475078001361uL;
				this.h5 = 11170449401992604703uL;
				this.h6 = 2270897969802886507uL;
				this.h7 = 6620516959819538809uL;
			}
		}
		/// <summary>
		/// Compresses words[0..15] into h0..h7. Rotations are written as paired shifts: x &lt;&lt;
		/// 45 | x &gt;&gt; 19 rotates x right by 19.
		/// </summary>
		private void ProcessBlock()
		{
			// The same carry as in Finish, applied on every block so that byteCountLow stays
			// bounded during long inputs.
			if (this.byteCountLow > 2305843009213693951L)
			{
				this.byteCountHigh += (long)((ulong)this.byteCountLow >> 61);
				this.byteCountLow &= 2305843009213693951L;
			}
			int i;
			// Each new schedule word adds words[i-7] and words[i-16] to two mixes. One mixes
			// words[i-2] with right rotations of 19 and 61 and a shift of 6. The other mixes
			// words[i-15] with rotations of 1 and 8 and a shift of 7.
			for (i = 16; i <= 79; i++)
			{
				this.words[i] = ((this.words[i - 2] << 45 | this.words[i - 2] >> 19) ^ (this.words[i - 2] << 3 | this.words[i - 2] >> 61) ^ this.words[i - 2] >> 6) + this.words[i - 7] + ((this.words[i - 15] << 63 | this.words[i - 15] >> 1) ^ (this.words[i - 15] << 56 | this.words[i - 15] >> 8) ^ this.words[i - 15] >> 7) + this.words[i - 16];
			}
			ulong stateA = h0;
			ulong stateB = h1;
			ulong stateC = this.h2;
			ulong stateD = this.h3;
			ulong stateE = this.h4;
			ulong stateF = this.h5;
			ulong stateG = this.h6;
			ulong stateH = this.h7;
			int round = 0;
			// There are 10 groups of 8 rounds, which makes 80.
			for (int group = 0; group < 10; group++)
			{
				// Each pair of lines is one round. The first adds the E-side mix (right rotations
				// 14, 18 and 41 plus the choose function), the round constant and the schedule
				// word to the variable in the H role, and then adds that into D. The second adds
				// the A-side mix (rotations 28, 34 and 39 plus majority). Each round gives the
				// roles to the next variable instead of moving values, so after 8 rounds every
				// variable is back in its starting role.
				stateH += ((stateE << 50 | stateE >> 14) ^ (stateE << 46 | stateE >> 18) ^ (stateE << 23 | stateE >> 41)) + (stateE & stateF ^ ~stateE & stateG) + RoundConstants[round] + words[round++];
				stateD += stateH;
				stateH += ((stateA << 36 | stateA >> 28) ^ (stateA << 30 | stateA >> 34) ^ (stateA << 25 | stateA >> 39)) + (stateA & stateB ^ stateA & stateC ^ stateB & stateC);
				stateG += ((stateD << 50 | stateD >> 14) ^ (stateD << 46 | stateD >> 18) ^ (stateD << 23 | stateD >> 41)) + (stateD & stateE ^ ~stateD & stateF) + RoundConstants[round] + words[round++];
				stateC += stateG;
				stateG += ((stateH << 36 | stateH >> 28) ^ (stateH << 30 | stateH >> 34) ^ (stateH << 25 | stateH >> 39)) + (stateH & stateA ^ stateH & stateB ^ stateA & stateB);
				stateF += ((stateC << 50 | stateC >> 14) ^ (stateC << 46 | stateC >> 18) ^ (stateC << 23 | stateC >> 41)) + (stateC & stateD ^ ~stateC & stateE) + RoundConstants[round] + words[round++];
				stateB += stateF;
				stateF += ((stateG << 36 | stateG >> 28) ^ (stateG << 30 | stateG >> 34) ^ (stateG << 25 | stateG >> 39)) + (stateG & stateH ^ stateG & stateA ^ stateH & stateA);
				stateE += ((stateB << 50 | stateB >> 14) ^ (stateB << 46 | stateB >> 18) ^ (stateB << 23 | stateB >> 41)) + (stateB & stateC ^ ~stateB & stateD) + RoundConstants[round] + words[round++];
				stateA += stateE;
				stateE += ((stateF << 36 | stateF >> 28) ^ (stateF << 30 | stateF >> 34) ^ (stateF << 25 | stateF >> 39)) + (stateF & stateG ^ stateF & stateH ^ stateG & stateH);
				stateD += ((stateA << 50 | stateA >> 14) ^ (stateA << 46 | stateA >> 18) ^ (stateA << 23 | stateA >> 41)) + (stateA & stateB ^ ~stateA & stateC) + RoundConstants[round] + words[round++];
				stateH += stateD;
				stateD += ((stateE << 36 | stateE >> 28) ^ (stateE << 30 | stateE >> 34) ^ (stateE << 25 | stateE >> 39)) + (stateE & stateF ^ stateE & stateG ^ stateF & stateG);
				stateC += ((stateH << 50 | stateH >> 14) ^ (stateH << 46 | stateH >> 18) ^ (stateH << 23 | stateH >> 41)) + (stateH & stateA ^ ~stateH & stateB) + RoundConstants[round] + words[round++];
				stateG += stateC;
				stateC += ((stateD << 36 | stateD >> 28) ^ (stateD << 30 | stateD >> 34) ^ (stateD << 25 | stateD >> 39)) + (stateD & stateE ^ stateD & stateF ^ stateE & stateF);
				stateB += ((stateG << 50 | stateG >> 14) ^ (stateG << 46 | stateG >> 18) ^ (stateG << 23 | stateG >> 41)) + (stateG & stateH ^ ~stateG & stateA) + RoundConstants[round] + words[round++];
				stateF += stateB;
				stateB += ((stateC << 36 | stateC >> 28) ^ (stateC << 30 | stateC >> 34) ^ (stateC << 25 | stateC >> 39)) + (stateC & stateD ^ stateC & stateE ^ stateD & stateE);
				stateA += ((stateF << 50 | stateF >> 14) ^ (stateF << 46 | stateF >> 18) ^ (stateF << 23 | stateF >> 41)) + (stateF & stateG ^ ~stateF & stateH) + RoundConstants[round] + words[round++];
				stateE += stateA;
				stateA += ((stateB << 36 | stateB >> 28) ^ (stateB << 30 | stateB >> 34) ^ (stateB << 25 | stateB >> 39)) + (stateB & stateC ^ stateB & stateD ^ stateC & stateD);
			}
			// Adds the working variables into the chaining words, so every block builds on the
			// state left by the one before.
			this.h0 += stateA;
			this.h1 += stateB;
			this.h2 += stateC;
			this.h3 += stateD;
			this.h4 += stateE;
			this.h5 += stateF;
			this.h6 += stateG;
			this.h7 += stateH;
			// Clearing words 0..15 lets the next block start from index 0 and gives Finish its
			// zero words.
			this.wordOffset = 0;
			Array.Clear(this.words, 0, 16);
		}
		/// <summary>
		/// The output array must have 48 bytes from offset for 384, or 64 bytes for 512.
		/// </summary>
		internal void DoFinal(byte[] output, int offset)
		{
			this.Finish();

			this.WriteUInt64(this.h0, output, offset);
			this.WriteUInt64(this.h1, output, offset + 8);
			this.WriteUInt64(this.h2, output, offset + 16);
			this.WriteUInt64(this.h3, output, offset + 24);
			this.WriteUInt64(this.h4, output, offset + 32);
			this.WriteUInt64(this.h5, output, offset + 40);
			// SHA-384 truncates the output to the first six state words.
			if (this.bitLength == 512)
			{
				this.WriteUInt64(this.h6, output, offset + 48);
				this.WriteUInt64(this.h7, output, offset + 56);
			}
			// Resets the state so that the instance can be reused for the next message.
			this.Reset();
		}
	}
}
