/*
 * Keeps stream content in one byte array, blocks[0], which grows by doubling. length marks how
 * much of it is content, and position may be set anywhere, even past length. Reads copy out of the
 * block up to length. Writes grow the block through EnsureCapacity and push length forward, and
 * SetLength moves length either way. Blocks exposes the list itself, so callers that edit bytes in
 * place see the same array the stream uses until a growth replaces it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Growable in-memory stream. Its data lives in Blocks, a list of blocks whose bytes
    /// up to Length are the content; callers may change those bytes in place.
    /// </summary>
    public class PdfBlockStream : PdfStream
    {
        /// <summary>
        /// Every member here uses only blocks[0].
        /// </summary>
        private readonly List<byte[]> blocks = new List<byte[]>();

        private long length;

        private long position;

        public PdfBlockStream()
        {
            // Starts with 256 bytes of capacity and a length of 0.
            blocks.Add(new byte[256]);
        }

        public PdfBlockStream(byte[] data) : this()
        {
            SetData(data);
        }

        /// <summary>
        /// A copy of another stream's data from its start; that stream's position is kept.
        /// </summary>
        internal static PdfBlockStream FromStream(Stream source)
        {
            // The source must be seekable, because its Position is read and set. CopyTo writes
            // through Write, so the copy grows as needed.
            PdfBlockStream copy = new PdfBlockStream();
            long position = source.Position;
            source.Position = 0;
            source.CopyTo(copy);
            source.Position = position;
            copy.Position = 0;
            return copy;
        }

        /// <summary>
        /// The blocks holding the data (one block here).
        /// </summary>
        internal List<byte[]> Blocks
        {
            get
            {
                return blocks;
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override long Length
        {
            get
            {
                return length;
            }
        }

        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // The result is zero when position is at or past length. For example, length 10,
            // position 8 and count 5 read 2 bytes.
            int available = (int)Math.Max(0, Math.Min(count, length - position));
            if (available > 0)
            {
                Buffer.BlockCopy(blocks[0], (int)position, buffer, offset, available);
                position += available;
            }
            return available;
        }

        public override int ReadByte()
        {
            if (position >= length)
            {
                return -1;
            }
            return blocks[0][position++];
        }

        public override int Peek()
        {
            if (position >= length)
            {
                return -1;
            }
            return blocks[0][position];
        }

        internal int Read(byte[] buffer)
        {
            return Read(buffer, 0, buffer.Length);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = offset;
                    break;
                case SeekOrigin.Current:
                    position += offset;
                    break;
                default:
                    // Any origin other than Begin and Current counts from length.
                    position = length + offset;
                    break;
            }
            return position;
        }

        public override void SetLength(long value)
        {
            SetLength(value, true);
        }

        /// <summary>
        /// Sets the length; when clear is false the bytes past the new length are kept in the
        /// block.
        /// </summary>
        internal void SetLength(long value, bool clear)
        {
            // Growing with clear zeroes the bytes between the old and the new length. Shrinking
            // never clears, and a position beyond the new length is pulled back to it.
            EnsureCapacity(value);
            if (clear && value > length)
            {
                Array.Clear(blocks[0], (int)length, (int)(value - length));
            }
            length = value;
            if (position > length)
            {
                position = length;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writing past length extends length to the new end of the write.
            EnsureCapacity(position + count);
            Buffer.BlockCopy(buffer, offset, blocks[0], (int)position, count);
            position += count;
            if (position > length)
            {
                length = position;
            }
        }

        public override void WriteByte(byte value)
        {
            EnsureCapacity(position + 1);
            blocks[0][position++] = value;
            if (position > length)
            {
                length = position;
            }
        }

        public override void WriteTo(Stream stream)
        {
            stream.Write(blocks[0], 0, (int)length);
        }

        /// <summary>
        /// A copy of the data.
        /// </summary>
        internal byte[] ToArray()
        {
            byte[] data = new byte[length];
            Buffer.BlockCopy(blocks[0], 0, data, 0, (int)length);
            return data;
        }

        /// <summary>
        /// Replaces the data with the given bytes and rewinds.
        /// </summary>
        internal void SetData(byte[] data)
        {
            // Length is zeroed first so the write starts fresh content. Bytes past the new length
            // stay in the block.
            position = 0;
            length = 0;
            Write(data, 0, data.Length);
            position = 0;
        }

        private void EnsureCapacity(long size)
        {
            if (size > blocks[0].Length)
            {
                // Capacity at least doubles: a 256-byte block asked for 300 becomes 512. Only the
                // first length bytes move across, so bytes kept past length by SetLength(value,
                // false) do not survive a growth.
                long capacity = Math.Max(size, (long)blocks[0].Length * 2);
                byte[] block = new byte[capacity];
                Buffer.BlockCopy(blocks[0], 0, block, 0, (int)length);
                blocks[0] = block;
            }
        }
    }
}
