using System.Collections.Generic;
using System.IO;

using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    /// <summary>
    /// Stream object: a dictionary with data. InternalStream holds the data as stored in the file
    /// (encoded by /Filter); DecodedStream gives it decoded.
    /// </summary>
    public class PdfCosStream : PdfCosDictionaryContainer
    {
        private Stream internalStream;

        public PdfCosStream() : this(new Dictionary<PdfCosName, PdfCosObject>())
        {
        }

        internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> entries) : base(entries)
        {
            internalStream = new PdfBlockStream();
        }

        internal PdfCosStream(PdfCosDictionary dictionary) : base(dictionary)
        {
            internalStream = new PdfBlockStream();
        }

        public Stream InternalStream
        {
            get
            {
                return internalStream;
            }
            set
            {
                internalStream = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// The decoded data; setting it stores the data unencoded and drops the filters.
        /// </summary>
        internal byte[] Stream
        {
            get
            {
                return ((PdfBlockStream)DecodedStream).ToArray();
            }
            set
            {
                this[PdfNames.Filter] = null;
                this[PdfNames.DecodeParms] = null;
                PdfBlockStream data = new PdfBlockStream();
                data.Write(value, 0, value.Length);
                data.Position = 0;
                InternalStream = data;
            }
        }

        /// <summary>
        /// The data run through the stream's filters, positioned at the start.
        /// </summary>
        public PdfStream DecodedStream
        {
            get
            {
                PdfCosArray filters = AsArray(this[PdfNames.Filter]);
                PdfCosArray parameters = AsArray(this[PdfNames.DecodeParms]);
                long position = internalStream.Position;
                internalStream.Position = 0;
                PdfBlockStream result;
                if (filters == null || filters.Length == 0)
                {
                    result = new PdfBlockStream();
                    internalStream.CopyTo(result);
                    result.Position = 0;
                }
                else
                {
                    // The filters read their parameters by index, so a missing /DecodeParms
                    // becomes one null entry per filter.
                    if (parameters == null)
                    {
                        parameters = new PdfCosArray();
                    }
                    while (parameters.Length < filters.Length)
                    {
                        parameters.Add(new PdfCosNull());
                    }
                    result = StreamFilters.Decode(internalStream, filters, parameters);
                    result.Position = 0;
                }
                internalStream.Position = position;
                return result;
            }
        }

        /// <summary>
        /// Set for streams created in memory rather than read from a file.
        /// </summary>
        internal bool IsLoaded { get; set; }

        /// <summary>
        /// Set when the data is to be dropped once decoded (inline images).
        /// </summary>
        internal bool ClearStream { get; set; }

        /// <summary>
        /// Set for streams whose content is written by this library (page graphics).
        /// </summary>
        internal bool IsWrittenByLibrary { get; set; }

        /// <summary>
        /// Offset of the data in the file the stream was read from.
        /// </summary>
        internal long DataOffset { get; set; }

        private static PdfCosArray AsArray(PdfCosObject value)
        {
            PdfCosArray array = value as PdfCosArray;
            if (array != null || value == null)
            {
                return array;
            }
            array = new PdfCosArray();
            array.Add(value);
            return array;
        }

        /// <summary>
        /// Writes "N 0 obj &lt;&lt;... /Length n&gt;&gt; stream ... endstream endobj"; the data is
        /// encrypted by the writer's security handler.
        /// </summary>
        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            long position = internalStream.Position;
            internalStream.Position = 0;
            MemoryStream data = new MemoryStream();
            internalStream.CopyTo(data);
            internalStream.Position = position;
            byte[] bytes = data.ToArray();
            if (bytes.Length > 0)
            {
                bytes = writer.SecurityHandler.Encrypt(bytes, (int)SaveObjectNumber, 0);
            }
            this[PdfNames.Length] = new PdfCosNumber(bytes.Length);

            BeginObject(writer);
            WriteWithoutHeader(writer, SaveObjectNumber);
            PdfTokenWriter.WriteText(writer.Output, "\nstream\r\n");
            writer.Output.Write(bytes, 0, bytes.Length);
            PdfTokenWriter.WriteText(writer.Output, "\r\nendstream\nendobj\r\n");
        }

        internal override PdfCosObject Copy()
        {
            PdfCosStream clone = new PdfCosStream(CopyEntries());
            long position = internalStream.Position;
            internalStream.Position = 0;
            PdfBlockStream data = new PdfBlockStream();
            internalStream.CopyTo(data);
            data.Position = 0;
            internalStream.Position = position;
            clone.internalStream = data;
            return clone;
        }

        internal override void ReleaseContent()
        {
            base.ReleaseContent();
            internalStream = new PdfBlockStream();
        }
    }
}
