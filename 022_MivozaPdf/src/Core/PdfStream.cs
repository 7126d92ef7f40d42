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
    }
}
