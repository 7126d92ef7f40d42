/*
 * Holds one TIFF directory's tag entries and turns them into a PDF image stream. TiffFile fills
 * TagsData, then calls ReadBitsPerSample, ReadExtraSamples, and optionally ReadColorMap and
 * LoadData; ToPdfImage reads the photometric, compression and predictor tags, and
 * CreateImageStream builds the image dictionary. Without the mask flag, strips already loaded into
 * memory are decoded, stripped of alpha and Flate-encoded at once. With it, the result is a
 * deferred stream whose DecodeImage and DecodeAlphaMask callbacks read strips from the source and
 * write Flate data through the security handler at save time. All reads use the reader shared with
 * TiffFile, so every seek moves that shared position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Filters;

namespace Mivoza.Pdf.Pcl
{
	// Class representing TIFF image frame IFD as PDF image.
	internal class TiffFrame
	{
		/// <summary>
		/// Set when TiffFile loads without processing images. It selects the deferred-stream path
		/// in CreateImageStream and skips in-memory encoding.
		/// </summary>
		private bool m_IsMaskFrame;

		/// <summary>
		/// These three are set by ToPdfImage and read later by DecodeImage and DecodeAlphaMask, so
		/// ToPdfImage must run before the deferred streams are written.
		/// </summary>
		private TiffCompression m_Compression;

		private TiffPhotometricInterpretation m_Photometric;

		private int m_Predictor;

		/// <summary>
		/// Reader shared with TiffFile; its BaseStream is also the source that the deferred streams
		/// read from.
		/// </summary>
		private ByteStreamReader m_FileStream;

		private Dictionary<TiffTag, TiffDirectoryEntry> m_TagsData;

		/// <summary>
		/// Filled by ReadStripLayout. Null means there is no usable strip layout, which stops the
		/// loader and both decoders. When it is set, it has the same length as m_StripByteCounts.
		/// </summary>
		private uint[] m_StripOffsets;

		private uint[] m_StripByteCounts;

		/// <summary>
		/// Whole strips as read from the file, still compressed. LoadStripsData fills it and
		/// CreateImageStream consumes it.
		/// </summary>
		private List<byte[]> m_StripsData;

		/// <summary>
		/// Whole tiles read through TileOffsets and TileByteCounts by LoadRawData.
		/// </summary>
		private List<byte[]> m_RawData;

		/// <summary>
		/// Palette stored as interleaved 8-bit R, G, B triples, built by ReadColorMap.
		/// </summary>
		private byte[] m_ColorMapData;

		/// <summary>
		/// The first entry becomes the PDF BitsPerComponent. The entry count is used as the number
		/// of samples per pixel.
		/// </summary>
		private uint[] m_BitsPerSample;

		/// <summary>
		/// Non-null means the frame carries extra samples. Every encoding path then splits off the
		/// fourth byte of each pixel as alpha.
		/// </summary>
		private uint[] m_ExtraSamples;

		// Constructor.
		internal TiffFrame(ByteStreamReader fileStream, bool isMaskFrame)
		{
			m_FileStream = fileStream;
			m_IsMaskFrame = isMaskFrame;
			m_TagsData = new Dictionary<TiffTag, TiffDirectoryEntry>();
			m_StripsData = new List<byte[]>();
			m_RawData = new List<byte[]>();
		}

		internal Dictionary<TiffTag, TiffDirectoryEntry> TagsData
		{
			get
			{
				return m_TagsData;
			}
		}

		internal List<byte[]> StripsData
		{
			get
			{
				return m_StripsData;
			}
		}

		internal List<byte[]> RawData
		{
			get
			{
				return m_RawData;
			}
		}

		internal byte[] ColorMapData
		{
			get
			{
				return m_ColorMapData;
			}
			set
			{
				m_ColorMapData = value;
			}
		}

		internal uint[] BitsPerSample
		{
			get
			{
				return m_BitsPerSample;
			}
			set
			{
				m_BitsPerSample = value;
			}
		}

		internal uint[] ExtraSamples
		{
			get
			{
				return m_ExtraSamples;
			}
			set
			{
				m_ExtraSamples = value;
			}
		}

		/// <summary>
		/// Returns -1 when the tag is absent. The value is cast straight from the entry's 4-byte
		/// field.
		/// </summary>
		internal int Width
		{
			get
			{
				int ret = -1;
				if (m_TagsData.ContainsKey(TiffTag.ImageWidth))
				{
					TiffDirectoryEntry currentTag = m_TagsData[TiffTag.ImageWidth];
					ret = (int)currentTag.ValueOrOffset;
				}
				return ret;
			}
		}

		/// <summary>
		/// Same rule as Width: -1 when the tag is absent.
		/// </summary>
		internal int Height
		{
			get
			{
				int ret = -1;
				if (m_TagsData.ContainsKey(TiffTag.ImageLength))
				{
					TiffDirectoryEntry currentTag = m_TagsData[TiffTag.ImageLength];
					ret = (int)currentTag.ValueOrOffset;
				}
				return ret;
			}
		}

		internal int SubfileType
		{
			get
			{
				int ret = -1;
				if (m_TagsData.ContainsKey(TiffTag.TileWidth))
				{
					TiffDirectoryEntry currentTag = m_TagsData[TiffTag.TileWidth];
					ret = (int)currentTag.ValueOrOffset;
				}
				return ret;
			}
		}

		internal int Orientation
		{
			get
			{
				int ret = -1;
				if (m_TagsData.ContainsKey(TiffTag.TileLength))
				{
					TiffDirectoryEntry currentTag = m_TagsData[TiffTag.TileLength];
					ret = (int)currentTag.ValueOrOffset;
				}
				return ret;
			}
		}

		/// <summary>
		/// Tiles take precedence: when both tile tags exist, strips are never read, even if the
		/// strip tags are also present.
		/// </summary>
		internal void LoadData()
		{
			if (m_TagsData.ContainsKey(TiffTag.TileOffsets) && m_TagsData.ContainsKey(TiffTag.TileByteCounts))
			{
				LoadRawData();
			}
			else if (m_TagsData.ContainsKey(TiffTag.StripOffsets) && m_TagsData.ContainsKey(TiffTag.StripByteCounts))
			{
				LoadStripsData();
			}
		}

		/// <summary>
		/// Reads the tile offset and byte-count arrays, then each tile in order. Any failed check
		/// returns early and keeps the tiles already added, so m_RawData can hold fewer tiles than
		/// the offsets list.
		/// </summary>
		internal void LoadRawData()
		{
			if (m_TagsData.ContainsKey(TiffTag.TileOffsets) && m_TagsData.ContainsKey(TiffTag.TileByteCounts))
			{
				TiffDirectoryEntry tag = m_TagsData[TiffTag.TileOffsets];
				if (!FitsInFile(tag))
				{
					return;
				}
				uint[] offsets = new uint[tag.Count];
				int i;
				// A single value sits in the entry's own field; otherwise that field is an offset
				// to the array. Long entries are read as 32-bit values and every other type as
				// 16-bit.
				if (offsets.Length == 1)
				{
					offsets[0] = tag.ValueOrOffset;
				}
				else
				{
					m_FileStream.BaseStream.Seek(tag.ValueOrOffset, SeekOrigin.Begin);
					for (i = 0; i < offsets.Length; i++)
					{
						if (tag.FieldType == TiffFieldType.Long)
						{
							offsets[i] = m_FileStream.ReadUInt32();
						}
						else
						{
							offsets[i] = m_FileStream.ReadUInt16();
						}
					}
				}

				TiffDirectoryEntry tag2 = m_TagsData[TiffTag.TileByteCounts];
				if (!FitsInFile(tag2))
				{
					return;
				}
				uint[] byteCounts = new uint[tag2.Count];
				if (byteCounts.Length == 1)
				{
					byteCounts[0] = tag2.ValueOrOffset;
				}
				else
				{
					m_FileStream.BaseStream.Seek(tag2.ValueOrOffset, SeekOrigin.Begin);
					for (int j = 0; j < byteCounts.Length; j++)
					{
						if (tag2.FieldType == TiffFieldType.Long)
						{
							byteCounts[j] = m_FileStream.ReadUInt32();
						}
						else
						{
							byteCounts[j] = m_FileStream.ReadUInt16();
						}
					}
				}

				// Offsets and counts must pair one to one; otherwise no tile is read.
				if (byteCounts.Length != offsets.Length)
				{
					return;
				}

				for (i = 0; i < offsets.Length; i++)
				{
					if (!IsWithinFile(offsets[i], byteCounts[i]))
					{
						return;
					}
					byte[] data = new byte[(long)byteCounts[i]];
					m_FileStream.BaseStream.Seek((long)offsets[i], SeekOrigin.Begin);
					int readCount = m_FileStream.BaseStream.Read(data, 0, data.Length);
					// A short read means the stream ended early, and reading stops there.
					if (readCount != data.Length)
					{
						return;
					}

					m_RawData.Add(data);
				}
			}
		}

		/// <summary>
		/// Decodes the strip arrays the same way LoadRawData decodes tiles, but keeps them in
		/// fields so LoadStripsData and the deferred decoders can share them. Failure is signalled
		/// only by leaving m_StripOffsets null.
		/// </summary>
		private void ReadStripLayout()
		{
			if (m_TagsData.ContainsKey(TiffTag.StripOffsets) && m_TagsData.ContainsKey(TiffTag.StripByteCounts))
			{
				TiffDirectoryEntry tag = m_TagsData[TiffTag.StripOffsets];
				TiffDirectoryEntry byteTag = m_TagsData[TiffTag.StripByteCounts];
				if (!FitsInFile(tag) || !FitsInFile(byteTag))
				{
					m_StripOffsets = null;
					return;
				}
				m_StripOffsets = new uint[tag.Count];
				int i;
				if (m_StripOffsets.Length == 1)
				{
					m_StripOffsets[0] = tag.ValueOrOffset;
				}
				else
				{
					m_FileStream.BaseStream.Seek(tag.ValueOrOffset, SeekOrigin.Begin);
					for (i = 0; i < m_StripOffsets.Length; i++)
					{
						if (tag.FieldType == TiffFieldType.Long)
						{
							m_StripOffsets[i] = m_FileStream.ReadUInt32();
						}
						else
						{
							m_StripOffsets[i] = m_FileStream.ReadUInt16();
						}
					}
				}

				m_StripByteCounts = new uint[byteTag.Count];
				if (m_StripByteCounts.Length == 1)
				{
					m_StripByteCounts[0] = byteTag.ValueOrOffset;
				}
				else
				{
					m_FileStream.BaseStream.Seek(byteTag.ValueOrOffset, SeekOrigin.Begin);
					for (int j = 0; j < m_StripByteCounts.Length; j++)
					{
						if (byteTag.FieldType == TiffFieldType.Long)
						{
							m_StripByteCounts[j] = m_FileStream.ReadUInt32();
						}
						else
						{
							m_StripByteCounts[j] = m_FileStream.ReadUInt16();
						}
					}
				}

				// A count mismatch discards the offsets, which every caller treats as having no
				// layout.
				if (m_StripByteCounts.Length != m_StripOffsets.Length)
				{
					m_StripOffsets = null;
				}
			}
		}

		/// <summary>
		/// Reads each strip whole into m_StripsData in file order. The first strip that is out of
		/// range or cut short ends loading, and earlier strips are kept.
		/// </summary>
		private void LoadStripsData()
		{
			ReadStripLayout();
			if (m_StripOffsets != null)
			{
				for (int i = 0; i < m_StripOffsets.Length; i++)
				{
					if (!IsWithinFile(m_StripOffsets[i], m_StripByteCounts[i]))
					{
						return;
					}
					byte[] data = new byte[(long)m_StripByteCounts[i]];
					m_FileStream.BaseStream.Seek((long)m_StripOffsets[i], SeekOrigin.Begin);
					int readCount = m_FileStream.BaseStream.Read(data, 0, data.Length);
					if (readCount != data.Length)
					{
						return;
					}

					m_StripsData.Add(data);
				}
			}
		}

		/// <summary>
		/// The TIFF color map stores all red values, then all green, then all blue, 16 bits each.
		/// This reorders them into RGB triples scaled to 8 bits. For a Count of 768, colorCount is
		/// 256 and the array holds 256 triples.
		/// </summary>
		internal void ReadColorMap()
		{
			if (m_TagsData.ContainsKey(TiffTag.ColorMap))
			{
				TiffDirectoryEntry tag = m_TagsData[TiffTag.ColorMap];
				if (!FitsInFile(tag))
				{
					return;
				}
				m_ColorMapData = new byte[tag.Count];
				int colorCount = tag.Count / 3;
				m_FileStream.BaseStream.Seek((long)tag.ValueOrOffset, SeekOrigin.Begin);
				int i;
				for (i = 0; i < colorCount; i++)
				{
					ushort rColor = (ushort)m_FileStream.ReadInt16();
					// Scaling with rounding: 65535 gives 255.5, which truncates to 255; 32768
					// gives about 128.0, so 128; 0 stays 0.
					m_ColorMapData[3 * i] = (byte)(((255.0 * rColor) / 65535) + 0.5);
				}
				for (i = 0; i < colorCount; i++)
				{
					ushort gColor = (ushort)m_FileStream.ReadInt16();
					m_ColorMapData[(3 * i) + 1] = (byte)(((255.0 * gColor) / 65535) + 0.5);
				}
				for (i = 0; i < colorCount; i++)
				{
					ushort bColor = (ushort)m_FileStream.ReadInt16();
					m_ColorMapData[(3 * i) + 2] = (byte)(((255.0 * bColor) / 65535) + 0.5);
				}
			}
		}

		// Checks that the values of a tag stored outside the IFD entry can be held by the file.
		private bool FitsInFile(TiffDirectoryEntry tag)
		{
			// A single value lives in the entry, so it always passes. Otherwise each value takes
			// at least two bytes, so Count * 2 must not exceed the stream length. Example: Count
			// 1000 in a 1500-byte stream gives 2000 and fails.
			return tag.Count <= 1 || (long)tag.Count * 2 <= m_FileStream.BaseStream.Length;
		}

		// Checks that a block of data lies within the file.
		private bool IsWithinFile(uint offset, uint byteCount)
		{
			long length = m_FileStream.BaseStream.Length;
			// Comparing byteCount with length minus offset avoids adding two large values.
			// Example: length 100, offset 90, count 20 fails because 20 > 10. An offset past the
			// end fails on the first test.
			return (long)offset <= length && (long)byteCount <= length - (long)offset;
		}

		/// <summary>
		/// A single value is taken from the entry itself. More values are read from the offset, 16
		/// bits each for Short and 32 bits otherwise. The field stays null when the tag is absent.
		/// </summary>
		internal void ReadBitsPerSample()
		{
			// BitsPerSample
			if (m_TagsData.ContainsKey(TiffTag.BitsPerSample))
			{
				TiffDirectoryEntry bitsPerSampleTag = m_TagsData[TiffTag.BitsPerSample];
				if (bitsPerSampleTag.Count == 1)
				{
					m_BitsPerSample = new uint[1];
					m_BitsPerSample[0] = bitsPerSampleTag.ValueOrOffset;
					return;
				}
				m_FileStream.BaseStream.Seek((long)bitsPerSampleTag.ValueOrOffset, SeekOrigin.Begin);
				m_BitsPerSample = new uint[bitsPerSampleTag.Count];
				for (int i = 0; i < bitsPerSampleTag.Count; i++)
				{
					if (bitsPerSampleTag.FieldType == TiffFieldType.Short)
					{
						m_BitsPerSample[i] = m_FileStream.ReadUInt16();
					}
					else
					{
						m_BitsPerSample[i] = m_FileStream.ReadUInt32();
					}
				}
			}
		}

		/// <summary>
		/// Decodes the same way as ReadBitsPerSample. A non-null result switches all later encoding
		/// to the alpha-splitting paths.
		/// </summary>
		internal void ReadExtraSamples()
		{
			if (m_TagsData.ContainsKey(TiffTag.ExtraSamples))
			{
				TiffDirectoryEntry extraSamplesTag = m_TagsData[TiffTag.ExtraSamples];
				if (extraSamplesTag.Count == 1)
				{
					m_ExtraSamples = new uint[1];
					m_ExtraSamples[0] = extraSamplesTag.ValueOrOffset;
					return;
				}
				m_FileStream.BaseStream.Seek((long)extraSamplesTag.ValueOrOffset, SeekOrigin.Begin);
				m_ExtraSamples = new uint[extraSamplesTag.Count];
				for (int i = 0; i < extraSamplesTag.Count; i++)
				{
					if (extraSamplesTag.FieldType == TiffFieldType.Short)
					{
						m_ExtraSamples[i] = m_FileStream.ReadUInt16();
					}
					else
					{
						m_ExtraSamples[i] = m_FileStream.ReadUInt32();
					}
				}
			}
		}

		/// <summary>
		/// Fails when PhotometricInterpretation is missing. Compression defaults to None and
		/// Predictor to 1 when their tags are absent; these values are kept in fields for the
		/// deferred decoders.
		/// </summary>
		internal PdfCosStream ToPdfImage(bool disposeSource)
		{
			TiffDirectoryEntry photometricTag = null;
			m_Photometric = TiffPhotometricInterpretation.WhiteIsZero;
			if (!m_TagsData.ContainsKey(TiffTag.PhotometricInterpretation))
			{
				throw new Mivoza.Pdf.Imaging.Tiff.TiffDecodeException("Invalid TIFF frame, unknown colorspace.");
			}
			photometricTag = m_TagsData[TiffTag.PhotometricInterpretation];
			m_Photometric = (TiffPhotometricInterpretation)photometricTag.ValueOrOffset;

			m_Compression = TiffCompression.None;
			if (m_TagsData.ContainsKey(TiffTag.Compression))
			{
				TiffDirectoryEntry compressionTag = m_TagsData[TiffTag.Compression];
				m_Compression = (TiffCompression)compressionTag.ValueOrOffset;
			}

			m_Predictor = 1;
			if (m_TagsData.ContainsKey(TiffTag.Predictor))
			{
				TiffDirectoryEntry predictorTag = m_TagsData[TiffTag.Predictor];
				m_Predictor = (int)predictorTag.ValueOrOffset;
			}

			PdfCosStream imageStream = CreateImageStream(m_Compression, m_Predictor, m_Photometric, disposeSource);
			// Photometric values not listed here leave ColorSpace unset.
			switch (m_Photometric)
			{
				case TiffPhotometricInterpretation.WhiteIsZero:
				case TiffPhotometricInterpretation.BlackIsZero:
					{
						imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
						break;
					}
				case TiffPhotometricInterpretation.Rgb:
					{
						imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
						break;
					}
				case TiffPhotometricInterpretation.Palette:
					{
						// Without a color map, a palette image falls back to DeviceGray.
						if (m_ColorMapData != null)
						{
							PdfCosStream colorTable = new PdfCosStream();
							colorTable[PdfNames.Filter] = PdfNames.FlateDecode;
							colorTable.InternalStream = StreamFilters.FlateEncode(new MemoryStream(m_ColorMapData));
							PdfCosArray indexedColorSpace = new PdfCosArray();
							indexedColorSpace.Add(PdfNames.Indexed);
							indexedColorSpace.Add(PdfNames.DeviceRGB);
							// The Indexed high value is the last palette index: a 768-byte table
							// gives 768 / 3 - 1 = 255.
							indexedColorSpace.Add(new PdfCosNumber(m_ColorMapData.Length / 3 - 1));
							indexedColorSpace.Add(colorTable);
							imageStream[PdfNames.ColorSpace] = indexedColorSpace;
						}
						else
						{
							imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
						}
						break;
					}
				case TiffPhotometricInterpretation.Separated:
					{
						imageStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
						break;
					}
			}
			return imageStream;
		}

		/// <summary>
		/// Builds the image dictionary for one frame. Without the mask flag, the pixel data is
		/// decoded here and stored as InternalStream. With it, the stream is deferred and
		/// DecodeImage supplies the data at save time, while this method writes only dictionary
		/// entries. Alpha collected by SplitAlphaChannel becomes an SMask image.
		/// </summary>
		private PdfCosStream CreateImageStream(TiffCompression compression, int predictor, TiffPhotometricInterpretation photometric, bool disposeSource)
		{
			PdfCosStream imageDictionary = null;
			if (!m_IsMaskFrame)
			{
				imageDictionary = new PdfCosStream();
			}
			else
			{
				// When extra samples exist, a second deferred stream for the alpha mask is created
				// below over the same source. Only that stream receives disposeSource; this one is
				// given false.
				PdfCosDeferredStream maskImageStream = new PdfCosDeferredStream(m_FileStream.BaseStream, m_ExtraSamples != null ? false : disposeSource);
				maskImageStream.DataWriters += new StreamDataWriter(DecodeImage);
				imageDictionary = maskImageStream;
			}

			imageDictionary[PdfNames.Subtype] = PdfNames.Image;
			imageDictionary[PdfNames.Width] = new PdfCosNumber(Width);
			imageDictionary[PdfNames.Height] = new PdfCosNumber(Height);
			// Only the first BitsPerSample entry is used. Without the tag, only the CCITT fax
			// compressions get a default of 1, and every other compression fails here.
			if (m_BitsPerSample != null)
			{
				imageDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(m_BitsPerSample[0]);
			}
			else
			{
				switch (compression)
				{
					case TiffCompression.CcittFax3:
					case TiffCompression.CcittFax4:
						{
							imageDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
							break;
						}
					default:
						{
							throw new Mivoza.Pdf.Imaging.Tiff.TiffDecodeException("BitsPerComponent cannot be determined for TIFF image.");
						}
				}
			}

			// Collects the alpha bytes that SplitAlphaChannel splits off, across all strips. It is
			// created only when extra samples exist.
			PdfBlockStream decompressedStream = null;
			if (m_ExtraSamples != null)
			{
				decompressedStream = new PdfBlockStream();
			}

			PdfBlockStream filterStream = new PdfBlockStream();
			switch (compression)
			{
				// Uncompressed strips are joined, with alpha removed when present, and
				// Flate-encoded as one stream.
				case TiffCompression.None:
					{
						if (!m_IsMaskFrame)
						{
							if (m_ExtraSamples != null)
							{
								for (int i = 0; i < m_StripsData.Count; i++)
								{
									PdfBlockStream encodedMaskStream = SplitAlphaChannel(new MemoryStream(m_StripsData[i]), photometric, decompressedStream);
									encodedMaskStream.WriteTo(filterStream);
								}
							}
							else
							{
								for (int i = 0; i < m_StripsData.Count; i++)
								{
									filterStream.Write(m_StripsData[i], 0, m_StripsData[i].Length);
								}
							}

							filterStream.Position = 0;
							imageDictionary.InternalStream = StreamFilters.FlateEncode(filterStream);
						}
						// Filter is set even for mask frames, because DecodeImage also emits Flate
						// data.
						imageDictionary[PdfNames.Filter] = PdfNames.FlateDecode;
						break;
					}
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					{
						if (!m_IsMaskFrame)
						{
							for (int i = 0; i < m_StripsData.Count; i++)
							{
								// Each strip is a separate Flate stream, so each is inflated on
								// its own before the parts are joined and re-encoded as one.
								PdfBlockStream decodedStream = StreamFilters.FlateDecode(new MemoryStream(m_StripsData[i]));
								if (m_ExtraSamples != null)
								{
									decodedStream = SplitAlphaChannel(decodedStream, photometric, decompressedStream);
								}

								decodedStream.WriteTo(filterStream);
							}
							filterStream.Position = 0;
							imageDictionary.InternalStream = StreamFilters.FlateEncode(filterStream);
						}
						imageDictionary[PdfNames.Filter] = PdfNames.FlateDecode;
						break;
					}
				case TiffCompression.Lzw:
					{
						if (!m_IsMaskFrame)
						{
							// These parameters serve only to undo the TIFF horizontal predictor
							// after LZW decoding; they are never written into the image
							// dictionary.
							PdfCosDictionary filterParameters = new PdfCosDictionary();
							filterParameters[PdfNames.Colors] = new PdfCosNumber(m_BitsPerSample.Length);
							filterParameters[PdfNames.BitsPerComponent] = new PdfCosNumber(m_BitsPerSample[0]);
							filterParameters[PdfNames.Columns] = imageDictionary[PdfNames.Width];
							filterParameters[PdfNames.Predictor] = new PdfCosNumber(2);

							LzwDecoder decoder = new LzwDecoder((PdfCosDictionary)null);
							for (int i = 0; i < m_StripsData.Count; i++)
							{
								// Reset before each strip, because each strip is an independent
								// LZW stream.
								decoder.Initialize(null, false);

								PdfBlockStream currentStrip = decoder.Decode(new MemoryStream(m_StripsData[i]));
								if (predictor == 2)
								{
									PdfBlockStream expandedStrip = new PdfBlockStream();
									StreamFilters.ApplyPredictor(currentStrip, filterParameters, expandedStrip);
									currentStrip = expandedStrip;
								}

								if (m_ExtraSamples != null)
								{
									currentStrip = SplitAlphaChannel(currentStrip, photometric, decompressedStream);
								}
								currentStrip.WriteTo(filterStream);
							}

							filterStream.Position = 0;
							imageDictionary.InternalStream = StreamFilters.FlateEncode(filterStream);
						}
						imageDictionary[PdfNames.Filter] = PdfNames.FlateDecode;
						break;
					}
				case TiffCompression.CcittRle:
				case TiffCompression.CcittFax3:
				case TiffCompression.CcittFax4:
					{
						PdfCosDictionary filterParameters = new PdfCosDictionary();
						filterParameters[PdfNames.Columns] = new PdfCosNumber(Width);
						// K follows the compression: Fax3 gives 0, CcittRle gives 1, and Fax4
						// gives -1.
						filterParameters[PdfNames.K] = new PdfCosNumber(compression == TiffCompression.CcittFax3 ? 0 : (compression == TiffCompression.CcittRle ? 1 : -1));
						if (photometric == TiffPhotometricInterpretation.WhiteIsZero)
						{
							filterParameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
						}

						if (!m_IsMaskFrame)
						{
							// Fax4 strips go to TiffFaxDecoder all at once, with RowsPerStrip (0
							// when absent) and FillOrder (1 when absent). The other two
							// compressions are decoded strip by strip, with a reset between
							// strips.
							if (compression == TiffCompression.CcittFax4)
							{
								int rowsPerStrip = 0;
								int fillOrder = 1;
								if (m_TagsData.ContainsKey(TiffTag.RowsPerStrip))
								{
									rowsPerStrip = (int)m_TagsData[TiffTag.RowsPerStrip].ValueOrOffset;
								}

								if (m_TagsData.ContainsKey(TiffTag.FillOrder))
								{
									fillOrder = (int)m_TagsData[TiffTag.FillOrder].ValueOrOffset;
								}
								TiffFaxDecoder decodingStream = new TiffFaxDecoder(compression, Width, Height, rowsPerStrip, m_StripsData, fillOrder);

								filterStream = decodingStream.Decode();
							}
							else
							{
								if (m_TagsData.ContainsKey(TiffTag.RowsPerStrip))
								{
									filterParameters[PdfNames.Rows] = new PdfCosNumber(m_TagsData[TiffTag.RowsPerStrip].ValueOrOffset);
								}

								CcittFaxDecoder decoder = new CcittFaxDecoder(filterParameters);
								for (int i = 0; i < m_StripsData.Count; i++)
								{
									PdfBlockStream stripStream = new PdfBlockStream();
									decoder.Decode(new MemoryStream(m_StripsData[i]), stripStream);
									stripStream.WriteTo(filterStream);
									decoder.Reset();
								}
								// Rows is reset to null because the same dictionary later becomes
								// DecodeParms.
								filterParameters[PdfNames.Rows] = null;
							}
							filterStream.Position = 0;
							// The decoded bitmap is read from position zero of filterStream and
							// re-encoded by CcittEncoder.
							CcittEncoder encoder = new CcittEncoder(Width, Height, filterStream);
							imageDictionary.InternalStream = encoder.Encode();
						}
						imageDictionary[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						// Whatever the source compression, DecodeParms always end with K -1 and
						// BlackIs1 false, plus Columns taken from the frame width.
						filterParameters[PdfNames.K] = new PdfCosNumber(-1);
						filterParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
						imageDictionary[PdfNames.DecodeParms] = filterParameters;
						break;
					}
			}

			// An SMask is added when in-memory splitting found some alpha below 255, or for a
			// deferred frame with extra samples, whose mask DecodeAlphaMask writes at save time.
			// The mask is 8-bit DeviceGray, one byte per pixel.
			if ((decompressedStream != null && decompressedStream.Length > 0) || (m_IsMaskFrame && m_ExtraSamples != null))
			{
				PdfCosStream maskImageDict = null;
				if (m_IsMaskFrame)
				{
					PdfCosDeferredStream maskImageStream = new PdfCosDeferredStream(m_FileStream.BaseStream, disposeSource);
					maskImageStream.DataWriters += new StreamDataWriter(DecodeAlphaMask);
					maskImageDict = maskImageStream;
				}
				else
				{
					maskImageDict = new PdfCosStream();
				}
				maskImageDict[PdfNames.Width] = new PdfCosNumber(Width);
				maskImageDict[PdfNames.Height] = new PdfCosNumber(Height);
				maskImageDict[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				maskImageDict[PdfNames.Subtype] = PdfNames.Image;
				maskImageDict[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				maskImageDict[PdfNames.Filter] = PdfNames.FlateDecode;
				if (!m_IsMaskFrame)
				{
					maskImageDict.InternalStream = StreamFilters.FlateEncode(decompressedStream);
				}
				imageDictionary[PdfNames.SMask] = maskImageDict;
			}
			return imageDictionary;
		}

		/// <summary>
		/// Reads one row of pixels at a time, assuming one byte per sample. It keeps the first
		/// three bytes of each pixel in the returned stream and appends the fourth byte to
		/// decompressedStream. Row sizes are set only for Rgb. For width 2 with four samples, r0 g0
		/// b0 a0 r1 g1 b1 a1 yields r0 g0 b0 r1 g1 b1, with alpha a0 a1.
		/// </summary>
		private PdfBlockStream SplitAlphaChannel(Stream sampleStream, TiffPhotometricInterpretation photometric, Stream decompressedStream)
		{
			PdfBlockStream outputStream = new PdfBlockStream();
			int sampleSize = 0;
			int decompressedSize = 0;
			int columnsPerRow = Width;
			bool notFullyOpaque = false;
			if (photometric == TiffPhotometricInterpretation.Rgb)
			{
				// RGB.
				sampleSize = m_BitsPerSample.Length * columnsPerRow;
				decompressedSize = 3 * columnsPerRow;
			}
			byte[] sampleRow = new byte[sampleSize];
			byte[] decompressedRow = new byte[decompressedSize];
			while (sampleStream.Read(sampleRow, 0, sampleRow.Length) > 0)
			{
				for (int i = 0; i < columnsPerRow; i++)
				{
					System.Array.Copy(sampleRow, i * m_BitsPerSample.Length, decompressedRow, 3 * i, 3);
				}
				if (decompressedStream != null)
				{
					for (int i = 0; i < columnsPerRow; i++)
					{
						decompressedStream.WriteByte(sampleRow[(4 * i) + 3]);
						if (sampleRow[(4 * i) + 3] != 255)
						{
							notFullyOpaque = true;
						}
					}
				}
				outputStream.Write(decompressedRow, 0, decompressedRow.Length);
			}
			// If no alpha byte in this call was below 255, the shared alpha stream is emptied, and
			// CreateImageStream then adds no SMask.
			if (!notFullyOpaque)
			{
				decompressedStream.SetLength(0);
			}
			return outputStream;
		}

		/// <summary>
		/// Writer callback of the deferred image stream. It re-reads the strip layout, then for
		/// each strip reads chunks from the source, decodes them according to the compression,
		/// drops the fourth byte of each pixel when extra samples exist, and Flate-compresses the
		/// result into decodeBuffer. Only the compressed bytes from each write go to the security
		/// handler, between BeginEncryptedStream and EndEncryptedStream, so the output is a single
		/// Flate stream. The third argument is only passed on to BeginEncryptedStream.
		/// </summary>
		private void DecodeImage(Stream inputStream, SaveContext decodeInformation, long indexedColorCount)
		{
			ReadStripLayout();
			if (m_StripOffsets == null)
			{
				return;
			}
			byte[] buffer = new byte[1048576];
			byte[] swapBuffer = new byte[1048576];
			byte[] decodeBuffer = new byte[5242880];
			// decodeStream wraps a fixed buffer. Its position is reset to zero before each write,
			// so bytes 0 to Position are exactly what that write produced.
			MemoryStream decodeStream = new MemoryStream(decodeBuffer);
			FlateCodec decoder = new FlateCodec(decodeStream, FlateCodecMode.Compress, FlateCompressionLevel.DefaultCompression);
			int readIndex = 0;
			int count = 0;
			switch (m_Compression)
			{
				case TiffCompression.None:
					{
						decodeInformation.SecurityHandler.BeginEncryptedStream((int)indexedColorCount, 0);
						for (int i = 0; i < m_StripOffsets.Length; i++)
						{
							inputStream.Seek((long)m_StripOffsets[i], SeekOrigin.Begin);
							SubStream stripStream = new SubStream(inputStream, m_StripByteCounts[i]);
							count = stripStream.Read(buffer, 0, buffer.Length);
							while (count > 0)
							{
								if (m_ExtraSamples != null)
								{
									readIndex = 0;
									// Keeps bytes 0 to 2 of every 4; an 8-byte chunk gives 6
									// bytes.
									for (int j = 0; j < count; j += 4)
									{
										swapBuffer[readIndex++] = buffer[j];
										swapBuffer[readIndex++] = buffer[j + 1];
										swapBuffer[readIndex++] = buffer[j + 2];
									}

									decodeStream.Position = 0;
									decoder.Write(swapBuffer, 0, readIndex);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}
								else
								{
									decodeStream.Position = 0;
									decoder.Write(buffer, 0, count);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}

								count = stripStream.Read(buffer, 0, buffer.Length);
							}
						}

						decodeStream.Position = 0;
						// Finish makes the compressor emit its remaining output, which is written
						// as the final block.
						decoder.Finish();
						decoder.Flush();
						decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
						decodeInformation.SecurityHandler.EndEncryptedStream(decodeInformation.Output);
						break;
					}
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					{
						byte[] stripRow = null;
						long stripRowLength = 0;
						// Chunks of each strip are inflated into rowDecodedStream, whose Buffer
						// from 0 to Position holds the bytes that write produced.
						PdfMemoryStream rowDecodedStream = new PdfMemoryStream(8388608);
						FlateCodec rowDecoder = new FlateCodec(rowDecodedStream, FlateCodecMode.Decompress, FlateCompressionLevel.DefaultCompression);
						decodeInformation.SecurityHandler.BeginEncryptedStream((int)indexedColorCount, 0);
						for (int i = 0; i < m_StripOffsets.Length; i++)
						{
							inputStream.Seek((long)m_StripOffsets[i], SeekOrigin.Begin);
							SubStream stripStream = new SubStream(inputStream, m_StripByteCounts[i]);
							count = stripStream.Read(buffer, 0, buffer.Length);
							while (count > 0)
							{
								rowDecodedStream.Position = 0;
								rowDecoder.Write(buffer, 0, count);
								stripRow = rowDecodedStream.Buffer;
								stripRowLength = rowDecodedStream.Position;

								if (m_ExtraSamples != null)
								{
									if (swapBuffer.Length < stripRowLength)
									{
										swapBuffer = new byte[stripRowLength];
									}
									readIndex = 0;
									// The bounds checks cover an inflated chunk whose length is
									// not a multiple of 4.
									for (int j = 0; j < stripRowLength; j += 4)
									{
										swapBuffer[readIndex++] = stripRow[j];

										if (j + 1 < stripRowLength)
										{
											swapBuffer[readIndex++] = stripRow[j + 1];
										}
										if (j + 2 < stripRowLength)
										{
											swapBuffer[readIndex++] = stripRow[j + 2];
										}
									}

									decodeStream.Position = 0;
									decoder.Write(swapBuffer, 0, readIndex);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}
								else
								{
									decodeStream.Position = 0;
									decoder.Write(stripRow, 0, (int)stripRowLength);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}

								count = stripStream.Read(buffer, 0, buffer.Length);
							}

							// After a strip's last chunk, the inflater is finished so its
							// remaining bytes are handled like any other chunk.
							rowDecodedStream.Position = 0;
							rowDecoder.Finish();
							rowDecoder.Flush();

							stripRow = rowDecodedStream.Buffer;
							stripRowLength = rowDecodedStream.Position;
							if (stripRowLength > 0)
							{
								if (m_ExtraSamples != null)
								{
									if (swapBuffer.Length < stripRowLength)
									{
										swapBuffer = new byte[stripRowLength];
									}
									readIndex = 0;
									for (int j = 0; j < stripRowLength; j += 4)
									{
										swapBuffer[readIndex++] = stripRow[j];
										if (j + 1 < stripRowLength)
										{
											swapBuffer[readIndex++] = stripRow[j + 1];
										}
										if (j + 2 < stripRowLength)
										{
											swapBuffer[readIndex++] = stripRow[j + 2];
										}
									}

									decodeStream.Position = 0;
									decoder.Write(swapBuffer, 0, readIndex);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}
								else
								{
									decodeStream.Position = 0;
									decoder.Write(stripRow, 0, (int)stripRowLength);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}
							}
						}

						decodeStream.Position = 0;
						decoder.Finish();
						decoder.Flush();
						decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
						decodeInformation.SecurityHandler.EndEncryptedStream(decodeInformation.Output);
						break;
					}
				case TiffCompression.Lzw:
					{
						byte[] stripRow = null;
						long stripRowLength = 0;
						MemoryStream inputStripMemoryStream = new MemoryStream(buffer);
						PdfMemoryStream memoryStream = new PdfMemoryStream(8388608);
						LzwDecoder decoder2 = new LzwDecoder((PdfCosDictionary)null, true);

						int[] color = new int[4] { 0, 0, 0, 0 };
						int pixelIndex = 0;
						int colorIndex = 0;

						// Samples per pixel for the predictor: 1 by default, 3 for Rgb, 4 for
						// Separated, plus one when extra samples exist.
						int selectedColors = 1;
						switch (m_Photometric)
						{
							case TiffPhotometricInterpretation.Rgb:
								{
									selectedColors = 3; // RGB
									break;
								}
							case TiffPhotometricInterpretation.Separated:
								{
									selectedColors = 4; // CMYK
									break;
								}
						}

						if (m_ExtraSamples != null)
						{
							selectedColors++;
						}

						int columnsPerRow = Width;
						decodeInformation.SecurityHandler.BeginEncryptedStream((int)indexedColorCount, 0);
						for (int i = 0; i < m_StripOffsets.Length; i++)
						{
							// The predictor state and the LZW decoder start fresh for each strip.
							color[0] = color[1] = color[2] = color[3] = 0;
							pixelIndex = 0;
							colorIndex = 0;
							decoder2.Initialize(null, true);
							decoder2.LoadStartState();

							inputStream.Seek((long)m_StripOffsets[i], SeekOrigin.Begin);
							SubStream stripStream = new SubStream(inputStream, m_StripByteCounts[i]);
							count = stripStream.Read(buffer, 0, buffer.Length);
							while (count > 0)
							{
								// inputStripMemoryStream wraps the whole read buffer, so the
								// decoder reads from its start after each chunk is read into
								// buffer.
								inputStripMemoryStream.Position = 0;
								memoryStream.Position = 0;
								decoder2.ClearEndOfData();
								decoder2.Decode(inputStripMemoryStream, memoryStream);
								stripRow = memoryStream.Buffer;
								stripRowLength = memoryStream.Position;

								// Each byte is added, modulo 256, to the previous byte of the same
								// sample within the row, and the sums reset at each row start.
								// With 3 samples, 10 20 30 5 5 5 becomes 10 20 30 15 25 35.
								if (m_Predictor == 2)
								{
									// Undo horizontal differencing predictor.
									for (int j = 0; j < stripRowLength; j++)
									{
										colorIndex = j % selectedColors;

										stripRow[j] = (byte)((stripRow[j] + color[colorIndex]) % 256);
										color[colorIndex] = stripRow[j];
										pixelIndex++;
										// pixelIndex counts bytes within a row and wraps at Width
										// times the samples per pixel, which marks the start of
										// the next row.
										pixelIndex = pixelIndex % (columnsPerRow * selectedColors);

										if (pixelIndex == 0)
										{
											// Begining of next row, reset counters.
											color[0] = color[1] = color[2] = color[3] = 0;
											pixelIndex = 0;
											colorIndex = 0;
										}
									}
								}

								if (m_ExtraSamples != null)
								{
									readIndex = 0;
									for (int j = 0; j < stripRowLength; j += 4)
									{
										swapBuffer[readIndex++] = stripRow[j];

										if (j + 1 < stripRowLength)
										{
											swapBuffer[readIndex++] = stripRow[j + 1];
										}
										if (j + 2 < stripRowLength)
										{
											swapBuffer[readIndex++] = stripRow[j + 2];
										}
									}

									decodeStream.Position = 0;
									decoder.Write(swapBuffer, 0, readIndex);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}
								else
								{
									decodeStream.Position = 0;
									decoder.Write(stripRow, 0, (int)stripRowLength);
									decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								}

								count = stripStream.Read(buffer, 0, buffer.Length);
							}
						}

						decodeStream.Position = 0;
						decoder.Finish();
						decoder.Flush();
						decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
						decodeInformation.SecurityHandler.EndEncryptedStream(decodeInformation.Output);
						break;
					}
			}
		}

		/// <summary>
		/// Writer callback of the deferred SMask stream. It emits only byte 3 of every four-byte
		/// pixel, Flate-compressed through the security handler in the same way as DecodeImage. The
		/// strip layout is read only when it is not already present.
		/// </summary>
		private void DecodeAlphaMask(Stream inputStream, SaveContext decodeInformation, long indexedColorCount)
		{
			if (m_StripOffsets == null)
			{
				ReadStripLayout();
			}
			if (m_StripOffsets == null)
			{
				return;
			}
			byte[] buffer = new byte[65536];
			byte[] swapBuffer = new byte[65536];
			int readIndex = 0;
			byte[] decodeBuffer = new byte[90000];
			MemoryStream decodeStream = new MemoryStream(decodeBuffer);
			FlateCodec decoder = new FlateCodec(decodeStream, FlateCodecMode.Compress, FlateCompressionLevel.DefaultCompression);
			int count = 0;
			switch (m_Compression)
			{
				case TiffCompression.None:
					{
						decodeInformation.SecurityHandler.BeginEncryptedStream((int)indexedColorCount, 0);
						for (int i = 0; i < m_StripOffsets.Length; i++)
						{
							inputStream.Seek((long)m_StripOffsets[i], SeekOrigin.Begin);
							SubStream stripStream = new SubStream(inputStream, m_StripByteCounts[i]);
							count = stripStream.Read(buffer, 0, buffer.Length);
							while (count > 0)
							{
								readIndex = 0;
								for (int j = 0; j < count; j += 4)
								{
									// Every fourth byte starting at index 3 is taken; an 8-byte
									// chunk gives two alpha bytes.
									swapBuffer[readIndex++] = buffer[j + 3];
								}

								decodeStream.Position = 0;
								decoder.Write(swapBuffer, 0, readIndex);
								decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								count = stripStream.Read(buffer, 0, buffer.Length);
							}
						}

						decodeStream.Position = 0;
						decoder.Finish();
						decoder.Flush();
						decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
						decodeInformation.SecurityHandler.EndEncryptedStream(decodeInformation.Output);
						break;
					}
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					{
						byte[] stripRow = null;
						long stripRowLength = 0;
						PdfMemoryStream rowDecodedStream = new PdfMemoryStream(8388608);
						FlateCodec rowDecoder = new FlateCodec(rowDecodedStream, FlateCodecMode.Decompress, FlateCompressionLevel.DefaultCompression);
						decodeInformation.SecurityHandler.BeginEncryptedStream((int)indexedColorCount, 0);
						for (int i = 0; i < m_StripOffsets.Length; i++)
						{
							inputStream.Seek((long)m_StripOffsets[i], SeekOrigin.Begin);
							SubStream stripStream = new SubStream(inputStream, m_StripByteCounts[i]);
							count = stripStream.Read(buffer, 0, buffer.Length);
							while (count > 0)
							{
								rowDecodedStream.Position = 0;
								rowDecoder.Write(buffer, 0, count);
								stripRow = rowDecodedStream.Buffer;
								stripRowLength = rowDecodedStream.Position;
								// Grown to hold one byte per four: a 10-byte chunk gives room for
								// 3, though only 2 pass the j + 3 check (j = 0 and j = 4).
								if (swapBuffer.Length < (stripRowLength + 3) / 4)
								{
									swapBuffer = new byte[(stripRowLength + 3) / 4];
								}
								readIndex = 0;
								for (int j = 0; j < stripRowLength; j += 4)
								{
									if (j + 3 < stripRowLength)
									{
										swapBuffer[readIndex++] = stripRow[j + 3];
									}
								}

								decodeStream.Position = 0;
								decoder.Write(swapBuffer, 0, readIndex);
								decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
								count = stripStream.Read(buffer, 0, buffer.Length);
							}

							rowDecodedStream.Position = 0;
							rowDecoder.Finish();
							rowDecoder.Flush();

							stripRow = rowDecodedStream.Buffer;
							stripRowLength = rowDecodedStream.Position;
							if (stripRowLength > 0)
							{
								if (swapBuffer.Length < (stripRowLength + 3) / 4)
								{
									swapBuffer = new byte[(stripRowLength + 3) / 4];
								}
								readIndex = 0;
								for (int j = 0; j < stripRowLength; j += 4)
								{
									if (j + 3 < stripRowLength)
									{
										swapBuffer[readIndex++] = stripRow[j + 3];
									}
								}

								decodeStream.Position = 0;
								decoder.Write(swapBuffer, 0, readIndex);
								decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
							}
						}

						decodeStream.Position = 0;
						decoder.Finish();
						decoder.Flush();
						decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
						decodeInformation.SecurityHandler.EndEncryptedStream(decodeInformation.Output);
						break;
					}
				case TiffCompression.Lzw:
					{
						byte[] stripRow = null;
						long stripRowLength = 0;
						MemoryStream inputStripMemoryStream = new MemoryStream(buffer);
						PdfMemoryStream memoryStream = new PdfMemoryStream(8388608);
						LzwDecoder decoder2 = new LzwDecoder((PdfCosDictionary)null, true);

						int[] color = new int[4] { 0, 0, 0, 0 };
						int pixelIndex = 0;
						int colorIndex = 0;

						// Samples per pixel for the predictor: 3, or 4 with extra samples. The
						// photometric value is not consulted here.
						int selectedColors = 3;
						if (m_ExtraSamples != null)
						{
							selectedColors = 4;
						}

						int columnsPerRow = Width;
						decodeInformation.SecurityHandler.BeginEncryptedStream((int)indexedColorCount, 0);
						for (int i = 0; i < m_StripOffsets.Length; i++)
						{
							color[0] = color[1] = color[2] = color[3] = 0;
							pixelIndex = 0;
							colorIndex = 0;
							decoder2.Initialize(null, true);
							decoder2.LoadStartState();

							inputStream.Seek((long)m_StripOffsets[i], SeekOrigin.Begin);
							SubStream stripStream = new SubStream(inputStream, m_StripByteCounts[i]);
							count = stripStream.Read(buffer, 0, buffer.Length);
							while (count > 0)
							{
								inputStripMemoryStream.Position = 0;
								memoryStream.Position = 0;
								decoder2.Decode(inputStripMemoryStream, memoryStream);
								stripRow = memoryStream.Buffer;
								stripRowLength = memoryStream.Position;

								if (m_Predictor == 2)
								{
									// Undo horizontal differencing predictor.
									for (int j = 0; j < stripRowLength; j++)
									{
										colorIndex = j % selectedColors;

										stripRow[j] = (byte)((stripRow[j] + color[colorIndex]) % 256);
										color[colorIndex] = stripRow[j];
										pixelIndex++;
										pixelIndex = pixelIndex % (columnsPerRow * selectedColors);

										if (pixelIndex == 0)
										{
											// Begining of next row, reset counters.
											color[0] = color[1] = color[2] = color[3] = 0;
											pixelIndex = 0;
											colorIndex = 0;
										}
									}
								}
								// After the predictor is undone, the fourth byte of each group of
								// four goes to the mask.
								readIndex = 0;
								for (int j = 0; j < stripRowLength; j += 4)
								{
									if (j + 3 < stripRowLength)
									{
										swapBuffer[readIndex++] = stripRow[j + 3];
									}
								}

								decodeStream.Position = 0;
								decoder.Write(swapBuffer, 0, readIndex);
								decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);

								count = stripStream.Read(buffer, 0, buffer.Length);
							}
						}

						decodeStream.Position = 0;
						decoder.Finish();
						decoder.Flush();
						decodeInformation.SecurityHandler.WriteEncryptedStream(decodeBuffer, 0, (int)decodeStream.Position, decodeInformation.Output);
						decodeInformation.SecurityHandler.EndEncryptedStream(decodeInformation.Output);
						break;
					}
			}
		}
	}
}
