/*
 * Reads a TIFF header and its chain of image file directories, building one TiffFrame per
 * directory from its raw tag entries. The frames share the reader chosen by the byte-order marker,
 * so every directory is parsed before any frame seeks to out-of-line values. Flags then decide
 * whether color maps and strip or tile data are read.
 */
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Imaging.Tiff;

namespace Mivoza.Pdf.Pcl
{
    internal class TiffFile
    {
        private List<TiffFrame> images;

        internal TiffFile()
        {
            images = new List<TiffFrame>();
        }
        internal List<TiffFrame> Frames
        {
            get { return images; }
        }
        internal void Load(Stream stream)
        {
            // Defaults: the TIFF starts at offset zero, and frames are fully processed and loaded.
            Load(stream, 0L, true, true);
        }

        /// <summary>
        /// Reading starts at the stream's current position, and baseOffset is added to each
        /// directory offset before seeking. processImages false sets the frames' mask flag and
        /// skips color maps.
        /// </summary>
        internal void Load(Stream stream, long baseOffset, bool processImages, bool completeImages)
        {
            ByteStreamReader reader = null;
            var firstMarker = stream.ReadByte();
            var secondMarker = stream.ReadByte();
            // Two equal marker bytes fix the byte order of every later read.
            if (firstMarker == 73 && secondMarker == 73)
                reader = new LittleEndianReader(stream);
            else if (firstMarker == 77 && secondMarker == 77)
                reader = new BigEndianStreamReader(stream);
            else
                throw new TiffDecodeException("Invalid TIFF marker, unknown byte order");

            int version = reader.ReadInt16();
            if (version != 42)
                throw new TiffDecodeException(string.Format("Invalid TIFF marker, expected value 42, actual value: {0}", version));

            // Guards against directory chains that loop back to an earlier directory.
            var visitedOffsets = new HashSet<long>();
            while (true)
            {
                // On the first pass this is the header's directory offset; later passes read the
                // next-directory offset after each entry list. Zero, past-the-end or revisited
                // offsets end the chain.
                uint directoryOffset = reader.ReadUInt32();

                if (directoryOffset > 0 && (long)directoryOffset + baseOffset < stream.Length
                    && visitedOffsets.Add((long)directoryOffset + baseOffset))
                {
                    stream.Seek(baseOffset + directoryOffset, SeekOrigin.Begin);
                    short entryCount = reader.ReadInt16();
                    // A negative count stops parsing but keeps the frames already built.
                    if (entryCount >= 0)
                    {
                        var pageImage = new TiffFrame(reader, !processImages);
                        this.images.Add(pageImage);
                        while (entryCount > 0)
                        {
                            TiffDirectoryEntry entry = ReadEntry(reader);

                            if (entry == null)
                                break;

                            // A repeated tag overwrites the earlier entry.
                            pageImage.TagsData[entry.Tag] = entry;
                            entryCount--;
                        }
                    }
                    else
                        break;
                }
                else
                    break;
            }

            for (int i = 0; i < this.images.Count; i++)
            {
                this.images[i].ReadBitsPerSample();
            }
            for (int i = 0; i < this.images.Count; i++)
            {
                this.images[i].ReadExtraSamples();
            }
            if (processImages)
            {
                for (int i = 0; i < this.images.Count; i++)
                {
                    this.images[i].ReadColorMap();
                }
            }
            if (completeImages)
            {
                for (int i = 0; i < this.images.Count; i++)
                {
                    this.images[i].LoadData();
                }
            }
        }

        private TiffDirectoryEntry ReadEntry(ByteStreamReader reader)
        {
            ushort tag = reader.ReadUInt16();
            // A zero tag ends the directory early.
            if (tag <= 0)
                return null;

            var kind = (TiffFieldType)reader.ReadInt16();
            int count = reader.ReadInt32();

            uint value = 0;
            // Entries are 12 bytes. A single Short fills only the first half of the 4-byte value
            // field, so the other two bytes are skipped. Otherwise the 4 bytes are the value
            // itself or an offset to it.
            if (kind == TiffFieldType.Short && count == 1)
            {
                value = reader.ReadUInt16();
                reader.ReadInt16();
            }
            else
                value = reader.ReadUInt32();

            return new TiffDirectoryEntry()
              {
                  FieldType = kind,
                  ValueOrOffset = value,
                  Tag = (TiffTag)tag,
                  Count = count
              };
        }

    }
}
