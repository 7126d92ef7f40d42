/*
 * Builds and writes the signature dictionary, either from a digital signature or by copying the
 * entries of an existing dictionary. WriteTo fills /Contents with a fixed-size hex placeholder.
 * While it writes the entries, it records three stream positions: where the /ByteRange value
 * begins, and where the /Contents value begins and ends. These positions stay zero until WriteTo
 * has run, so callers should read them only after writing. Entries that are dictionary containers
 * are written as indirect references, and all others inline.
 */
using System.Collections.Generic;

using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.DigitalSignatures;

namespace Mivoza.Pdf.Pcl
{
    internal class PdfSignatureDictionary : PdfCosDictionaryContainer
    {
        private PdfDigitalSignature signature;
        private long contentsStart;

        private long contentsEnd;

        private long byteRangePosition;

        internal PdfSignatureDictionary(PdfDigitalSignature digitalSignature)
        {
            signature = digitalSignature;
        }

        /// <summary>
        /// Copies each entry through its own Copy. /Contents is then turned into raw hex text of
        /// its bytes, and /ByteRange is replaced by a bracketed run of spaces of fixed width,
        /// whatever it held before.
        /// </summary>
        internal PdfSignatureDictionary(PdfCosDictionary dictionary)
        {
            string[] keys = dictionary.Keys;
            foreach (string key in keys)
            {
                this[key] = dictionary[key].Copy();
            }
            PdfCosString contents = dictionary[PdfNames.Contents] as PdfCosString;
            string hex = "";
            if (contents != null)
            {
                // The conversion happens only when /Contents is a PdfCosString; any other value
                // stays as copied.
                hex = PdfValueConverter.ToHex(contents.BinaryValue);
                this[PdfNames.Contents] = new PdfCosRawText(hex);
            }
            this[PdfNames.ByteRange] = new PdfCosRawText("[                                ]");
        }

        internal long ContentsStart
        {
            get
            {
                return contentsStart;
            }
            set
            {
                contentsStart = value;
            }
        }

        internal long ContentsEnd
        {
            get
            {
                return contentsEnd;
            }
            set
            {
                contentsEnd = value;
            }
        }

        internal long ByteRangePosition
        {
            get
            {
                return byteRangePosition;
            }
            set
            {
                byteRangePosition = value;
            }
        }

        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            // Overwrites any /Contents set earlier, including the one from the copying
            // constructor, with hex text built from 4096 zero bytes. The written length therefore
            // does not depend on the actual signature.
            int placeholderSize = 4096;
            string placeholder = PdfValueConverter.ToHex(new byte[placeholderSize]);
            this[PdfNames.Contents] = new PdfCosRawText(placeholder);
            // Records in the writer's offset table, under SaveObjectNumber, where the object
            // starts, before any of its bytes are written.
            writer.Offsets[SaveObjectNumber] = writer.Output.Position;
            PdfTokenWriter.WriteIntegers(writer.Output, SaveObjectNumber);
            PdfTokenWriter.WriteText(writer.Output, "0 obj\n");
            PdfTokenWriter.WriteText(writer.Output, "<<\n");
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in EntryDictionary)
            {
                PdfCosDictionaryContainer container = entry.Value as PdfCosDictionaryContainer;
                if (container != null)
                {
                    PdfTokenWriter.WriteText(writer.Output, entry.Key.Value + " ");
                    PdfTokenWriter.WriteIntegers(writer.Output, container.SaveObjectNumber);
                    PdfTokenWriter.WriteText(writer.Output, "0 R\n");
                    continue;
                }
                PdfTokenWriter.WriteText(writer.Output, entry.Key.Value + " ");
                if (entry.Key.Equals(PdfNames.ByteRange))
                {
                    // Taken after the key and its trailing space, so it points at the first byte
                    // of the /ByteRange value.
                    byteRangePosition = writer.Output.Position;
                }
                if (entry.Key.Equals(PdfNames.Contents))
                {
                    // Together with contentsEnd below, marks exactly the bytes written for the
                    // /Contents value.
                    contentsStart = writer.Output.Position;
                }
                entry.Value.WriteTo(writer, objectNumber);
                if (entry.Key.Equals(PdfNames.Contents))
                {
                    contentsEnd = writer.Output.Position;
                }
            }
            PdfTokenWriter.WriteText(writer.Output, ">>");
            PdfTokenWriter.WriteText(writer.Output, "\nendobj\r\n");
        }
    }
}
