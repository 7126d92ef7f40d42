using System.IO;
using System.Runtime.CompilerServices;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Provides access to a PDF stream object.
    /// </summary>
    public abstract class PdfStream: Stream
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStream"/> class.
        /// </summary>
        public PdfStream() { }

        /// <summary>
        /// Returns -1 here; derived streams override this to report the next byte without consuming
        /// it.
        /// </summary>
        public virtual int Peek()
        {
            return -1;
        }

        /// <summary>
        /// Writes nothing here; derived streams supply their own content.
        /// </summary>
        public virtual void WriteTo(Stream stream) { }

        /// <summary>
        /// A copy of the data from the start, positioned at 0; the position of this stream is
        /// kept.
        /// </summary>
        public virtual PdfStream Clone()
        {
            long position = this.Position;
            this.Position = 0;
            MemoryStream copy = new MemoryStream();
            this.CopyTo(copy);
            this.Position = position;
            return new PdfMemoryStream(copy.ToArray());
        }
    }
}
