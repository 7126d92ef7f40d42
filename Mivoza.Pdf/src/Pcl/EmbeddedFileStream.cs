/*
 * Wraps a PDF stream that holds an embedded file's bytes, its subtype name and a /Params
 * dictionary of size and dates. Writing FileData compresses the bytes with Flate, records the
 * uncompressed length in /DL and /Params /Size, and stamps the modification date. An explicit
 * ModificationTime therefore has to be assigned after FileData to last. The date accessors create
 * /Params on demand when writing, and they return DateTime.MinValue when the value is missing on
 * read.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.IO;

namespace Mivoza.Pdf.Pcl
{
    class EmbeddedFileStream
    {
        private PdfCosStream m_wrapper;

        internal EmbeddedFileStream()
        {
            m_wrapper = new Core.Cos.PdfCosStream();
        }

        internal EmbeddedFileStream(PdfCosStream cosContainer)
        {
            m_wrapper = cosContainer;
        }

        internal PdfCosStream CosContainer
        {
            get
            {
                return m_wrapper;
            }
        }

        internal byte[] FileData
        {
            get
            {
                // Reads DecodedStream rather than InternalStream, which the setter fills with
                // Flate output.
                byte[] buffer = (m_wrapper.DecodedStream as PdfBlockStream).ToArray();
                return buffer;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("fileData", "fileData cannot be null.");
                }

                // Example: a 1000-byte value is stored Flate-compressed, while /DL and /Params
                // /Size both record 1000, the length before compression.
                m_wrapper.InternalStream = StreamFilters.FlateEncode(new MemoryStream(value));
                m_wrapper[PdfNames.Filter] = PdfNames.FlateDecode;
                m_wrapper[PdfNames.DL] = new PdfCosNumber((double)value.Length);

                // /Params is reused when present, so dates already stored there survive; it is
                // created only when missing.
                PdfCosDictionary fileParams = m_wrapper[PdfNames.Params] as PdfCosDictionary;

                if (fileParams == null)
                {
                    fileParams = new PdfCosDictionary();
                    m_wrapper[PdfNames.Params] = fileParams;
                }

                fileParams[PdfNames.Size] = new PdfCosNumber((double)value.Length);

                // Setting the data always refreshes /ModDate to the local current time, through
                // the ModificationTime setter.
                ModificationTime = DateTime.Now;
            }
        }

        internal string SubType
        {
            get
            {
                // Substring(1) drops the first character, matching the slash the setter prepends.
                // A missing /Subtype yields an empty string.
                string type = m_wrapper.GetStringValue("/Subtype", "");

                if (type.Length > 0)
                {
                    type = type.Substring(1);
                    type = Pcl.PdfSyntaxHelper.UnescapeName(type);
                }

                return type;
            }
            set
            {
                // The name is escaped before the slash is prepended; the getter undoes both steps,
                // dropping the slash and then unescaping.
                string encoded = Pcl.PdfSyntaxHelper.EscapeName(value);
                m_wrapper[PdfNames.Subtype] = new PdfCosName("/" + encoded);
            }
        }

        internal DateTime CreationTime
        {
            get
            {
                // DateTime.MinValue is returned when /Params is missing or /CreationDate is empty
                // or absent.
                DateTime result = DateTime.MinValue;
                PdfCosDictionary fileParams = m_wrapper[PdfNames.Params] as PdfCosDictionary;

                if (fileParams != null)
                {
                    string dateText = fileParams.GetStringValue("/CreationDate", "");

                    if (dateText != "")
                    {
                        result = Pcl.PdfValueConverter.ParsePdfDate(dateText);
                    }
                }

                return result;
            }
            set
            {
                // /Params is created when missing, so a date can be set before any file data.
                PdfCosDictionary fileParams = m_wrapper[PdfNames.Params] as PdfCosDictionary;

                if (fileParams == null)
                {
                    fileParams = new PdfCosDictionary();
                    m_wrapper[PdfNames.Params] = fileParams;
                }

                fileParams[PdfNames.CreationDate] = new PdfCosString(Pcl.PdfValueConverter.ToPdfDate(value));
            }
        }

        public DateTime ModificationTime
        {
            get
            {
                // Same lookup as CreationTime but on /ModDate, which the FileData setter also
                // writes.
                DateTime result = DateTime.MinValue;
                PdfCosDictionary fileParams = m_wrapper[PdfNames.Params] as PdfCosDictionary;

                if (fileParams != null)
                {
                    string dateText = fileParams.GetStringValue("/ModDate", "");

                    if (dateText != "")
                    {
                        result = Pcl.PdfValueConverter.ParsePdfDate(dateText);
                    }
                }

                return result;
            }
            set
            {
                PdfCosDictionary fileParams = m_wrapper[PdfNames.Params] as PdfCosDictionary;

                if (fileParams == null)
                {
                    fileParams = new PdfCosDictionary();
                    m_wrapper[PdfNames.Params] = fileParams;
                }

                fileParams[PdfNames.ModDate] = new PdfCosString(Pcl.PdfValueConverter.ToPdfDate(value));                
            }
        }
    }
}
