/*
 * Reads bit fields, most significant bit first, from two byte streams joined end to end. SetStream
 * installs the first stream and queues a second one. ReadBits serves bits from a one-byte buffer
 * and moves to the queued stream when the current one returns end of data. A separate attribute
 * class holds settable flags with fixed defaults.
 */
using System;
using System.IO;

namespace Mivoza.Pdf.Pcl
{
    internal class ChainedStreamBitReader : Mivoza.Pdf.Core.BitStreamReader
    {
        private Stream nextStream;
        private int availableBits;
        private int currentByte;
        internal ChainedStreamBitReader() { }

        public ChainedStreamBitReader(Stream stream) : base(stream) { }

        /// <summary>
        /// A call while no current stream is set installs it and drops any queued stream; a call
        /// after that only queues the stream, replacing one queued before.
        /// </summary>
        internal override void SetStream(Stream stream)
        {
            if (this.stream == null)
            {
                this.stream = stream;
                nextStream = null;
            }
            else
                nextStream = stream;
        }

        public override int ReadBits(int bitCount)
        {
            int result;

            if (bitCount <= availableBits)
            {
                availableBits -= bitCount;
                result = currentByte >> availableBits & (1 << bitCount) - 1;
            }
            else
            {
                // Bits left in the current stream plus the buffer, so that stream must report
                // Length and Position; -1 is returned only when no stream is queued.
                long bits_left = (long)(this.stream.Length - this.stream.Position) * 8 + availableBits;
                if (bitCount > bits_left && nextStream == null)
                    result = -1;
                else
                {
                    result = currentByte & (1 << availableBits) - 1;
                    bitCount -= availableBits;
                    availableBits = 0;
                    // Whole bytes are read only while more than 8 bits remain, so the last 1 to 8
                    // bits go through the buffered read below. Example: with 3 bits buffered and
                    // 21 asked, 3 come from the buffer, 16 from two whole bytes and 2 from a new
                    // byte, leaving 6 buffered.
                    while (bitCount > 8)
                    {
                        int value = this.stream.ReadByte();
                        if (value == -1)
                        {
                            this.stream = nextStream;
                            nextStream = null;
                            value = this.stream.ReadByte();
                        }
                        result = result << 8 | (byte)value;
                        bitCount -= 8;
                    }
                    if (bitCount > 0)
                    {
                        currentByte = this.stream.ReadByte();
                        if (currentByte == -1)
                        {
                            this.stream = nextStream;
                            nextStream = null;
                            currentByte = this.stream.ReadByte();
                        }
                        availableBits = 8 - bitCount;
                        result = result << bitCount | currentByte >> availableBits;
                    }
                }
            }
            return result;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly
        | AttributeTargets.Class
        | AttributeTargets.Delegate
        | AttributeTargets.Enum
        | AttributeTargets.Event
        | AttributeTargets.Field
        | AttributeTargets.Interface
        | AttributeTargets.Method
        | AttributeTargets.Parameter
        | AttributeTargets.Property
        | AttributeTargets.Struct,
        AllowMultiple = true, Inherited = false)]
    public class ObfuscationAttribute : System.Attribute
    {
        public ObfuscationAttribute() { }

        /// <summary>
        /// All three flags start true and Feature starts as "default".
        /// </summary>
        private bool _applyToMembers = true;
        private bool _exclude = true;
        private string _feature = "default";
        private bool _strip = true;

        public bool Exclude
        { get { return _exclude; } set { _exclude = value; } }

        public string Feature
        { get { return _feature; } set { _feature = value; } }

        public bool ApplyToMembers
        { get { return _applyToMembers; } set { _applyToMembers = value; } }

        public bool StripAfterObfuscation
        { get { return _strip; } set { _strip = value; } }
    }
}
