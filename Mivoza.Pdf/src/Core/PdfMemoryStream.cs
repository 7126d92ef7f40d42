/*
 * Wraps one byte array as a read-write stream, with length marking the content and position free
 * to move. The array given to the constructor is used as is, so writes change the caller's array
 * until Grow replaces it with a larger one. After that, Buffer returns the new array and the
 * caller's array keeps the old bytes.
 */
using System;
using System.IO;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// In-memory stream over one byte array, which callers may read and change through Buffer.
    /// </summary>
    public class PdfMemoryStream : PdfStream
    {
        private byte[] buffer;

        private long length;

        private long position;

        /// <summary>
        /// A stream over the given bytes (not copied).
        /// </summary>
        public PdfMemoryStream(byte[] data)
        {
            // Null gives an empty stream; otherwise the whole array counts as content.
            buffer = data ?? new byte[0];
            length = buffer.Length;
        }

        /// <summary>
        /// An empty stream with room for capacity bytes.
        /// </summary>
        public PdfMemoryStream(int capacity)
        {
            // A negative capacity gives an empty array; length starts at 0.
            buffer = new byte[Math.Max(0, capacity)];
        }

        /// <summary>
        /// The underlying array; bytes past Length are unused.
        /// </summary>
        public byte[] Buffer
        {
            get { return buffer; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get { return position; }
            set { position = value; }
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] target, int offset, int count)
        {
            // Reads nothing when position is at or past length.
            int available = (int)Math.Max(0, Math.Min(count, length - position));
            if (available > 0)
            {
                System.Buffer.BlockCopy(buffer, (int)position, target, offset, available);
                position += available;
            }
            return available;
        }

        public override int ReadByte()
        {
            return position < length ? buffer[position++] : -1;
        }

        public override int Peek()
        {
            return position < length ? buffer[position] : -1;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Begin sets the position, Current adds to it, and any other origin counts from
            // length.
            position = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? position + offset : length + offset;
            return position;
        }

        public override void SetLength(long value)
        {
            // Shrinking keeps the array size; only length moves back, along with position if it
            // lay beyond the new length.
            Grow(value);
            length = value;
            if (position > length)
            {
                position = length;
            }
        }

        public override void Write(byte[] source, int offset, int count)
        {
            Grow(position + count);
            System.Buffer.BlockCopy(source, offset, buffer, (int)position, count);
            position += count;
            length = Math.Max(length, position);
        }

        public override void WriteByte(byte value)
        {
            Grow(position + 1);
            buffer[position++] = value;
            length = Math.Max(length, position);
        }

        public override void WriteTo(Stream stream)
        {
            stream.Write(buffer, 0, (int)length);
        }

        private void Grow(long size)
        {
            if (size > buffer.Length)
            {
                // Capacity at least doubles: a 100-byte buffer asked for 150 becomes 200.
                // Array.Resize copies the whole old array, including bytes past length.
                Array.Resize(ref buffer, (int)Math.Max(size, buffer.Length * 2L));
            }
        }
    }
}
