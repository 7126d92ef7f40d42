/*
 * Carries the state of one save run: its id, the output stream, the security handler, the
 * incremental flag, the next object number and an offsets array that ResizeOffsets grows on
 * demand.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Standards;

namespace Mivoza.Pdf.Pcl
{
    internal class SaveContext
    {
        private int saveId;
        private Stream contents;
        private PdfSecurityHandler securityHandler;
        private long[] offsets;
        private bool incremental;

        internal PdfStandardFormatter StandardFormatter { get; set; }
        internal int SaveId { get { return saveId; } }
        internal Stream Output { get { return contents; } }
        internal PdfSecurityHandler SecurityHandler { get { return securityHandler; } set { securityHandler = value; } }
        internal long[] Offsets { get { return offsets; } set { offsets = value; } }
        internal long NextObjectNumber { get; set; }
        internal bool IsIncremental { get { return incremental; } }

        /// <summary>
        /// The offsets array stays null until it is assigned or ResizeOffsets is called.
        /// </summary>
        internal SaveContext(int saveId, Stream contents, PdfSecurityHandler securityHandler, bool incremental)
        {
            this.saveId = saveId;
            this.contents = contents;
            this.incremental = incremental;
            this.securityHandler = securityHandler;
        }

        /// <summary>
        /// Sets the length to index + 1 so that index becomes valid, so 9 gives 10 slots. Existing
        /// values are kept, new slots are zero, a null array is created, and a smaller index
        /// truncates.
        /// </summary>
        internal void ResizeOffsets(long index)
        {
            Array.Resize<long>(ref offsets, (int)index + 1);
        }
    }
}
