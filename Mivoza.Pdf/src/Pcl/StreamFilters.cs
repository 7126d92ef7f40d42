/*
 * Decodes PDF stream data through the chain of filters named in a filter array. ASCIIHex, ASCII85,
 * run-length, Flate and the predictors are done here, and image filters are handed to separate
 * decoder classes. Decode alternates between two PdfBlockStream buffers: after each recognised
 * filter, the last output becomes the next input, and the other buffer is emptied for reuse. Each
 * filter's parameters come from decodeParameters at the same index. Flate with a parameter
 * dictionary is followed by ApplyPredictor, and each decoder leaves its output rewound to 0.
 */
using System;
using System.IO;
using System.Linq;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
	internal class StreamFilters
	{
		/// <summary>
		/// Runs the chain in normal mode and returns the decoded stream.
		/// </summary>
		internal static PdfBlockStream Decode(Stream stream, PdfCosArray filters, PdfCosArray decodeParameters)
		{
			var result = new PdfBlockStream();

			Decode(stream, filters, decodeParameters, false, ref result);

			return result;
		}

		/// <summary>
		/// alternateMode switches Flate to the rewinding variant and is passed on to the DCT
		/// decoder; the result is returned through filteredStream.
		/// </summary>
		internal static void Decode(Stream inputStream, PdfCosArray filters, PdfCosArray decodeParameters, bool alternateMode, ref PdfBlockStream filteredStream)
		{
			var result = inputStream;

			if (filters != null && filters.Length > 0)
			{
				// The first filter reads the caller's stream directly. When a swap would hand that
				// stream over as the next output, a new buffer takes its place, so SetLength never
				// clears the caller's stream.
				var input = inputStream as PdfBlockStream;
				var output = new PdfBlockStream();

				PdfBlockStream temp = null;

				bool forward = true;
				var lossy = false;

				for (var c = 0; c < filters.Length; c++)
				{
					if (c > 0)
					{
						if (forward)
						{
							if (input == inputStream)
							{
								input = new PdfBlockStream();
							}

							temp = input;
							input = output;
							output = temp;
							output.SetLength(0, false);
						}
					}

					forward = true;

					// Names are compared as PDF name text including the slash, in both full and
					// abbreviated form.
					var filter = filters[c].ToString();

					if (filter == "/ASCIIHexDecode" || filter == "/AHx")
					{
						AsciiHexDecode(input, output);

						lossy = true;
					}
					else if (filter == "/ASCII85Decode" || filter == "/A85")
					{
						Ascii85Decode(input, output);

						lossy = true;
					}
					else if (filter == "/RunLengthDecode" || filter == "/RL")
					{
						RunLengthDecode(input, output);

						lossy = true;
					}
					else if (filter == "/FlateDecode" || filter == "/Fl")
					{
						if (alternateMode)
						{
							FlateDecodeAndRewind(input, output);
						}
						else
						{
							FlateDecode(input, output);
						}

						// A parameter dictionary after Flate means a predictor may apply, so the
						// buffers swap once more and the inflated data becomes the predictor's
						// input.
						var decodeParms = decodeParameters[c] as PdfCosDictionary;

						if (decodeParms != null)
						{
							if (input == inputStream)
							{
								input = new PdfBlockStream();
							}

							temp = input;
							input = output;
							output = temp;
							output.SetLength(0, false);

							ApplyPredictor(input, decodeParms, output);
						}

						lossy = true;
					}
					else if (filter == "/CCITTFaxDecode" || filter == "/CCF")
					{
						var image = new CcittFaxDecoder(decodeParameters[c] as PdfCosDictionary);

						image.Decode(input, output);

						lossy = true;
					}
					else if (filter == "/JBIG2Decode" || filter == "/JBIG2")
					{
						try
						{
							var jbig = new Jbig2Decoder(decodeParameters[c] as PdfCosDictionary);
							jbig.Decode(input, output);
						}
						catch
						{
							// A JBIG2 or JPX failure leaves an empty output, and the chain goes on
							// with the next filter.
							output.SetLength(0, false);
						}

						lossy = true;
					}
					else if (filter == "/DCTDecode" || filter == "/DCT")
					{
						var helper = new DctDecoder(decodeParameters[c] as PdfCosDictionary);
						helper.AlternateMode = alternateMode;

						helper.Decode(input, output, false);

						lossy = true;
					}
					else if (filter == "/JPXDecode" || filter == "/JPX")
					{
						try
						{
							var jpeg2000 = new Jpeg2000Decoder();
							jpeg2000.Decode(input, output);
						}
						catch (Exception)
						{
							output.SetLength(0, false);
						}

						lossy = true;
					}
					else if (filter == "/LZWDecode" || filter == "/LZW")
					{
						var image = new LzwDecoder(decodeParameters[c] as PdfCosDictionary);

						image.LoadStartState();

						try
						{
							// LZW exceptions are swallowed, so whatever was written before a
							// failure stays in output.
							image.Decode(input, output);
						}
						catch
						{
						}

						lossy = true;
					}
					else
					{
						// An unknown name writes nothing and stops the swap before the next
						// filter, so the next filter reads the same input and writes into the same
						// empty output.
						forward = false;
					}
				}

				// lossy is set by every recognised filter. With only unknown filters, the caller's
				// stream comes back unchanged; otherwise the last output is returned. For example,
				// [/Foo] returns the original stream, while [/FlateDecode] returns the inflated
				// buffer.
				if (input == inputStream && !lossy)
				{
					result = input;
				}
				else
				{
					result = output;
				}
			}
			else
			{
				result = inputStream as PdfBlockStream;
			}

			if (result != null && filters != null && filters.Length > 0)
			{
				// Rewinds what is returned so the caller reads it from the start.
				result.Position = 0;
			}

			filteredStream = result as PdfBlockStream;
		}

		/// <summary>
		/// A length byte n from 0 to 127 copies the next n + 1 bytes; 129 to 255 repeats the
		/// following byte 257 - n times; 128 or end of input stops. For example, 02 41 42 43 FE 58
		/// decodes to ABCXXX.
		/// </summary>
		internal static void RunLengthDecode(Stream inputStream, PdfBlockStream outputStream)
		{
			var buf = new byte[128];
			var n = 0;
			var m = 0;

			while (true)
			{
				n = inputStream.ReadByte();

				if (n == 128 || n == -1)
				{
					break;
				}
				else if (n < 128)
				{
					m = inputStream.Read(buf, 0, n + 1);
					outputStream.Write(buf, 0, m);

					// A short read means the data ended inside a literal run; the bytes read are
					// kept and decoding stops.
					if (m == (n + 1))
					{
						continue;
					}

					break;
				}
				else
				{
					m = inputStream.ReadByte();

					if (m == -1)
					{
						break;
					}

					for (var i = 0; i < 257 - n; i++)
					{
						outputStream.WriteByte((byte)m);
					}
				}
			}

			outputStream.Position = 0;
		}

		/// <summary>
		/// Pairs hex digits into bytes, high digit first, and skips whitespace. waitingForEOD is
		/// true while one digit of a pair is held in value. A '&gt;' after a lone digit pads it
		/// with zero, so 7&gt; gives 0x70. Any other character stops decoding.
		/// </summary>
		internal static void AsciiHexDecode(Stream inputStream, PdfBlockStream outputStream)
		{
			var value = 0;
			var c = 0;

			var waitingForEOD = false;

			while (true)
			{
				var b = inputStream.ReadByte();

				if (b == -1)
				{
					break;
				}

				if (ContentStreamLexer.IsHexDigit(b))
				{
					if (!waitingForEOD)
					{
						value = ContentStreamLexer.HexDigitValue(b);
						waitingForEOD = true;
					}
					else
					{
						c = ContentStreamLexer.HexDigitValue(b);
						c = (value << 4) | c;
						outputStream.WriteByte((byte)c);
						waitingForEOD = false;
					}
				}
				else if (b == '>')
				{
					if (!waitingForEOD)
					{
						break;
					}

					c = value << 4;
					outputStream.WriteByte((byte)c);
					break;
				}
				else if (!PdfSyntaxHelper.IsWhiteSpace(b))
				{
					break;
				}
			}

			outputStream.Position = 0;
		}

		/// <summary>
		/// Characters '!' to 'u' are base-85 digits, and five of them form one 32-bit group written
		/// as four big-endian bytes. A 'z' between groups gives four zero bytes, '~' ends the data,
		/// whitespace is skipped and any other character stops decoding.
		/// </summary>
		internal static void Ascii85Decode(Stream inputStream, PdfBlockStream outputStream)
		{
			var index = 0;
			var value = 0;

			var b = 0;

			while (true)
			{
				b = inputStream.ReadByte();

				if (b == -1)
				{
					break;
				}

				if (b >= '!' && b <= 'u')
				{
					// index counts the digits already taken, so the fifth digit of a group arrives
					// with index 4.
					if (index == 4)
					{
						value = (value * 85) + (b - '!');

						outputStream.WriteByte((byte)((value >> 24) & 0xFF));
						outputStream.WriteByte((byte)((value >> 16) & 0xFF));
						outputStream.WriteByte((byte)((value >> 8) & 0xFF));
						outputStream.WriteByte((byte)((value) & 0xFF));

						value = 0;
						index = 0;
					}
					else
					{
						value = (value * 85) + (b - '!');
						index = index + 1;
					}
				}
				else if (b == 'z' && index == 0)
				{
					outputStream.WriteByte((byte)0);
					outputStream.WriteByte((byte)0);
					outputStream.WriteByte((byte)0);
					outputStream.WriteByte((byte)0);
				}
				else if (b == '~')
				{
					// The byte after '~' is read and not checked. A partial last group is scaled
					// up to full size, a fill value is added, and its high bytes are written: two
					// digits give one byte, three give two, four give three. With one digit or
					// none, nothing is written.
					b = inputStream.ReadByte();

					switch (index)
					{
						case 2:

							value = (value * (int)(Math.Pow(85, 3))) + 0xFFFFFF;
							outputStream.WriteByte((byte)((value >> 24) & 0xFF));

							break;

						case 3:

							value = (value * (int)(Math.Pow(85, 2))) + 0xFFFF;
							outputStream.WriteByte((byte)((value >> 24) & 0xFF));
							outputStream.WriteByte((byte)((value >> 16) & 0xFF));

							break;

						case 4:

							value = (value * 85) + 0xFF;
							outputStream.WriteByte((byte)((value >> 24) & 0xFF));
							outputStream.WriteByte((byte)((value >> 16) & 0xFF));
							outputStream.WriteByte((byte)((value >> 8) & 0xFF));

							break;

						default:

							break;
					}

					break;
				}
				else if (!PdfSyntaxHelper.IsWhiteSpace(b))
				{
					break;
				}
			}

			outputStream.Position = 0;
		}

		/// <summary>
		/// Passes the input through a FlateCodec in 4096-byte reads, with mode choosing compress or
		/// decompress. Any exception is caught, so corrupt data keeps the output produced before
		/// the failure; the output is then rewound.
		/// </summary>
		private static void Flate(Stream inputStream, PdfBlockStream outputStream, FlateCodecMode mode)
		{
			var bufferLen = 4096;
			var buf = new byte[bufferLen];
			var predictor = new FlateCodec(outputStream, mode, FlateCompressionLevel.DefaultCompression);

			try
			{
				var bytesRead = inputStream.Read(buf, 0, bufferLen);

				while (bytesRead > 0)
				{
					predictor.Write(buf, 0, bytesRead);

					bytesRead = inputStream.Read(buf, 0, bufferLen);
				}

				predictor.Finish();
				predictor.Flush();
			}
			catch
			{
			}

			outputStream.Position = 0;
		}

		/// <summary>
		/// Decompresses like Flate, but a positive return from Write stops the reading, and the
		/// input position moves back by that count. Exceptions are not caught here.
		/// </summary>
		private static void FlateDecodeAndRewind(Stream inputStream, PdfBlockStream outputStream)
		{
			var bufferLen = 4096;
			var diff = 0;

			var buf = new byte[bufferLen];
			var predictor = new FlateCodec(outputStream, FlateCodecMode.Decompress, FlateCompressionLevel.DefaultCompression);

			var bytesRead = inputStream.Read(buf, 0, bufferLen);

			while (bytesRead > 0)
			{
				diff = predictor.Write(buf, 0, bytesRead);

				if (diff > 0)
				{
					inputStream.Position = inputStream.Position - diff;
					break;
				}

				bytesRead = inputStream.Read(buf, 0, bufferLen);
			}

			predictor.Finish();
			predictor.Flush();

			outputStream.Position = 0;
		}

		internal static PdfBlockStream FlateDecode(Stream inputStream)
		{
			var resultStream = new PdfBlockStream();

			Flate(inputStream, resultStream, FlateCodecMode.Decompress);

			return resultStream;
		}

		internal static void FlateDecode(Stream inputStream, PdfBlockStream outputStream)
		{
			Flate(inputStream, outputStream, FlateCodecMode.Decompress);
		}

		internal static PdfBlockStream FlateEncode(Stream inputStream)
		{
			// Encoding always starts from the beginning of the input, whereas the decode forms
			// read from the current position.
			inputStream.Position = 0;

			var resultStream = new PdfBlockStream();

			Flate(inputStream, resultStream, FlateCodecMode.Compress);

			return resultStream;
		}

		internal static void FlateEncode(Stream inputStream, PdfBlockStream outputStream)
		{
			inputStream.Position = 0;

			Flate(inputStream, outputStream, FlateCodecMode.Compress);
		}

		/// <summary>
		/// Undoes the predictor given by /Predictor, /BitsPerComponent, /Colors and /Columns, whose
		/// defaults are 0, 8, 1 and 1. A row holds ceil(bits * colors * columns / 8) bytes: 8 bits,
		/// 3 colors and 100 columns give 300 bytes per row and 3 bytes per pixel.
		/// </summary>
		internal static void ApplyPredictor(Stream inputStream, PdfCosDictionary parameters, PdfBlockStream output)
		{
			var predictor = parameters.GetIntValue("/Predictor", 0);

			var components = parameters.GetIntValue("/BitsPerComponent", 8);
			var colors = parameters.GetIntValue("/Colors", 1);
			var columns = parameters.GetIntValue("/Columns", 1);

			// Rejects zero or negative values, and layouts whose bits per pixel or row byte count
			// would not fit in an int. An invalid layout makes predictors 2 and 10 to 15 write
			// nothing.
			var validLayout = components > 0 && colors > 0 && columns > 0 &&
							  (long)components * colors <= int.MaxValue &&
							  ((long)components * colors * columns + 7) / 8 <= int.MaxValue;

			var bitsPerPixel = validLayout ? components * colors : 0;

			var bytesPerRow = validLayout ? (int)(((long)bitsPerPixel * columns + 7) / 8) : 0;
			var bytesPerPixel = (bitsPerPixel + 7) / 8;

			// Predictor 0 hands the input to WriteTo, and predictor 1 copies from the current
			// position in 64 KiB reads. Any value other than 0, 1, 2 and 10 to 15 writes nothing.
			if (predictor == 0)
			{
				(inputStream as PdfBlockStream).WriteTo(output);
			}
			else if (predictor == 1)
			{
				var bufLen = 65536;
				var buf = new byte[bufLen];
				var readLen = 0;

				while ((readLen = inputStream.Read(buf, 0, buf.Length)) > 0)
				{
					output.Write(buf, 0, readLen);
				}
			}
			else if (predictor == 2 && validLayout)
			{
				TiffPredictorDecode(inputStream, bytesPerRow, columns, colors, components, output);
			}
			else if (predictor >= 10 && predictor <= 15 && validLayout)
			{
				PngPredictorDecode(inputStream, bytesPerRow, bytesPerPixel, output);
			}

			output.Position = 0;
		}

		/// <summary>
		/// Undoes TIFF predictor 2 row by row: each sample is its stored value plus the last
		/// decoded sample of the same color in that row, modulo 2^components. With 8-bit gray, the
		/// row 10 20 30 becomes 10 30 60. Only 1, 2, 4 and 8 bits are unpacked; other widths give
		/// zero rows. A short read stops decoding without writing the partial row.
		/// </summary>
		private static void TiffPredictorDecode(Stream inputStream, int rowLength, int columns, int colors, int components, PdfBlockStream outputStream)
		{
			var bufIn = new byte[rowLength];
			var bufOut = new byte[rowLength];
			var bytesRead = 0;
			var lastEdit = new int[colors];

			for (var h = 0; h < colors; h++)
			{
				lastEdit[h] = 0;
			}

			while (true)
			{
				bytesRead = inputStream.Read(bufIn, 0, bufIn.Length);

				if (bytesRead < bufIn.Length)
				{
					return;
				}

				for (var w = 0; w < columns; w++)
				{
					for (var h = 0; h < colors; h++)
					{
						var value = 0;
						// Get Edit value from buffer
						var i = w * colors + h;
						switch (components)
						{
							case 1:
								// Sample i sits in byte i / 8, most significant bits first; the
								// 2-bit and 4-bit cases pack 4 and 2 samples per byte in the same
								// way.
								value = (bufIn[(int)((double)i / 8)] >> (7 - (i % 8))) & 1;
								break;
							case 2:
								value = (bufIn[(int)((double)i / 4)] >> ((3 - (i % 4)) * 2)) & 3;
								break;
							case 4:
								value = (bufIn[(int)((double)i / 2)] >> ((1 - (i % 2)) * 4)) & 15;
								break;
							case 8:
								value = bufIn[i];
								break;
						}

						var edit = value + lastEdit[h];
						var edit2 = (int)(edit % (Math.Pow(2, components)));

						// Write Decoded Edit to buffer
						switch (components)
						{
							case 1:
								bufOut[(int)((double)i / 8)] = (byte)(bufOut[(int)((double)i / 8)] |
								(edit2 << (7 - (i % 8))));
								break;
							case 2:
								bufOut[(int)((double)i / 4)] = (byte)(bufOut[(int)((double)i / 4)] |
								(edit2 << ((3 - (i % 4)) * 2)));
								break;
							case 4:
								bufOut[(int)((double)i / 2)] = (byte)(bufOut[(int)((double)i / 2)] |
								(edit2 << ((1 - (i % 2)) * 4)));
								break;
							case 8:
								bufOut[i] = (byte)edit2;
								break;
						}

						lastEdit[h] = edit2;
					}
				}

				outputStream.Write(bufOut, 0, bufOut.Length);
				// The running sums start over on each row. bufOut is cleared because the packed
				// widths OR their bits into it.
				Array.Clear(lastEdit, 0, lastEdit.Length);
				Array.Clear(bufOut, 0, bufOut.Length);
			}
		}

		/// <summary>
		/// Undoes PNG row filters. Each row is a filter-type byte followed by rowLength bytes,
		/// decoded against the previous decoded row in bufUp, which starts as zeros. Reading
		/// restarts at position 0. A type outside 0 to 4, including -1 at end of input, ends
		/// decoding without writing that row. A short row is still written at full length, and then
		/// decoding stops.
		/// </summary>
		private static void PngPredictorDecode(Stream inputStream, int rowLength, int bytesPerPixel, PdfBlockStream outputStream)
		{
			var bufIn = new byte[rowLength];
			var bufOut = new byte[rowLength];
			var bufUp = new byte[rowLength];

			inputStream.Position = 0;

			var filterType = 0;
			var proceed = true;

			while (proceed)
			{
				filterType = inputStream.ReadByte();

				var bytesRead = inputStream.Read(bufIn, 0, rowLength);

				switch (filterType)
				{
					case 0:
						// PNG_None

						Buffer.BlockCopy(bufIn, 0, bufOut, 0, rowLength);
						Buffer.BlockCopy(bufOut, 0, bufUp, 0, rowLength);

						break;

					case 1:
						// PNG_Left

						for (var i1 = 0; i1 < bytesPerPixel; i1++)
						{
							bufOut[i1] = bufIn[i1];
						}

						// The first pixel's bytes have no left neighbour, so they are copied
						// unchanged; each later byte adds the decoded byte one pixel to its left,
						// wrapping at 256.
						for (var i1 = bytesPerPixel; i1 < rowLength; i1++)
						{
							bufOut[i1] = (byte)(bufIn[i1] + bufOut[i1 - bytesPerPixel]);
						}

						Array.Copy(bufOut, bufUp, rowLength);

						break;

					case 2:
						// PNG_Up

						for (var i1 = 0; i1 < rowLength; i1++)
						{
							bufOut[i1] = (byte)(bufIn[i1] + bufUp[i1]);
						}

						Array.Copy(bufOut, bufUp, rowLength);

						break;

					case 3:
						// PNG_Average

						for (var i1 = 0; i1 < bytesPerPixel; i1++)
						{
							bufOut[i1] = (byte)(bufIn[i1] + (bufUp[i1] / 2));
						}

						for (var i1 = bytesPerPixel; i1 < rowLength; i1++)
						{
							// The sum is taken in int before halving, so 200 and 100 average to
							// 150 rather than wrapping first.
							bufOut[i1] = (byte)(bufIn[i1] + ((bufOut[i1 - bytesPerPixel] + bufUp[i1]) / 2));
						}

						Array.Copy(bufOut, bufUp, rowLength);

						break;

					case 4:

						// PNG_Paeth
						for (var i1 = 0; i1 < bytesPerPixel; i1++)
						{
							// With left and upper-left both taken as 0, PaethPredictor always
							// returns the byte above.
							bufOut[i1] = (byte)(bufIn[i1] + PaethPredictor(0, bufUp[i1], 0));
						}

						for (var i1 = bytesPerPixel; i1 < rowLength; i1++)
						{
							bufOut[i1] = (byte)(bufIn[i1] + PaethPredictor(bufOut[i1 - bytesPerPixel], bufUp[i1], bufUp[i1 - bytesPerPixel]));
						}

						Array.Copy(bufOut, bufUp, rowLength);

						break;

					default:
						// undefined PNG algorithm, or the end of the data: no row to write

						proceed = false;
						continue;
				}

				outputStream.Write(bufOut, 0, rowLength);

				if (bytesRead < rowLength)
				{
					proceed = false;
				}
			}
		}

		/// <summary>
		/// Reverses Adam7 interlacing. The rows of all seven passes are first decoded into one
		/// temporary stream, each pass with its own PNG filters and previous-row buffer. Every
		/// pixel is then copied to its place in outputStream. bitsPerPixel is used as the byte
		/// count of one pixel throughout, and outputStream is sized to width * height *
		/// bitsPerPixel and returned.
		/// </summary>
		internal static PdfBlockStream DeinterlaceAdam7(Stream inputStream, int width, int height, int bitsPerPixel, PdfBlockStream outputStream)
		{
			var width2 = new int[7];
			var height2 = new int[7];

			width2[0] = (width - 1) / 8 + 1;
			height2[0] = (height - 1) / 8 + 1;

			// Each pass size counts the positions of its start and step that fall inside the
			// image: for width 10, pass 1 starts at column 4 with step 8, giving (10 - 5) / 8 + 1
			// = 1 column.
			width2[1] = (width - 5) / 8 + 1;
			height2[1] = (height - 1) / 8 + 1;

			width2[2] = (width - 1) / 4 + 1;
			height2[2] = (height - 5) / 8 + 1;

			width2[3] = (width - 3) / 4 + 1;
			height2[3] = (height - 1) / 4 + 1;

			width2[4] = (width - 1) / 2 + 1;
			height2[4] = (height - 3) / 4 + 1;

			width2[5] = (width - 2) / 2 + 1;
			height2[5] = (height - 1) / 2 + 1;

			width2[6] = width;
			height2[6] = (height - 2) / 2 + 1;

			var preStream = new PdfBlockStream();

			for (var i = 0; i < 7; i++)
			{
				var rowLen = width2[i] * bitsPerPixel;

				var bufIn = new byte[rowLen];
				var bufOut = new byte[rowLen];
				// bufUp is allocated fresh for each pass, so the first row of every pass is
				// decoded against zeros.
				var bufUp = new byte[rowLen];

				var h = 0;

				var filterType = 0;

				while (h < height2[i])
				{
					filterType = inputStream.ReadByte();

					inputStream.Read(bufIn, 0, rowLen);
					h++;

					switch (filterType)
					{
						case 0:
							// PNG_None

							Buffer.BlockCopy(bufIn, 0, bufOut, 0, rowLen);
							Buffer.BlockCopy(bufOut, 0, bufUp, 0, rowLen);

							break;

						case 1:
							// PNG_Left

							for (var k = 0; k < bitsPerPixel; k++)
							{
								bufOut[k] = bufIn[k];
							}

							for (var k = bitsPerPixel; k < rowLen; k++)
							{
								bufOut[k] = (byte)(bufIn[k] + bufOut[k - bitsPerPixel]);
							}

							Array.Copy(bufOut, bufUp, rowLen);

							break;

						case 2:
							// PNG_Up

							for (var k = 0; k < rowLen; k++)
							{
								bufOut[k] = (byte)(bufIn[k] + bufUp[k]);
							}

							Array.Copy(bufOut, bufUp, rowLen);

							break;

						case 3:
							// PNG_Average

							for (var k = 0; k < bitsPerPixel; k++)
							{
								bufOut[k] = (byte)(bufIn[k] + (bufUp[k] / 2));
							}

							for (var k = bitsPerPixel; k < rowLen; k++)
							{
								bufOut[k] = (byte)(bufIn[k] + ((bufOut[k - bitsPerPixel] + bufUp[k]) / 2));
							}

							Array.Copy(bufOut, bufUp, rowLen);

							break;

						case 4:

							// PNG_Paeth

							for (var k = 0; k < bitsPerPixel; k++)
							{
								bufOut[k] = (byte)(bufIn[k] + PaethPredictor(0, bufUp[k], 0));
							}

							for (var k = bitsPerPixel; k < rowLen; k++)
							{
								bufOut[k] = (byte)(bufIn[k] + PaethPredictor(bufOut[k - bitsPerPixel], bufUp[k], bufUp[k - bitsPerPixel]));
							}

							Array.Copy(bufOut, bufUp, rowLen);

							break;
					}

					preStream.Write(bufOut, 0, rowLen);
				}
			}

			preStream.Position = 0;

			outputStream.SetLength(width * height * bitsPerPixel);

			var buf2 = new byte[bitsPerPixel];

			var iX = 0;
			var iY = 0;

			for (var i = 0; i < 7; i++)
			{
				for (var h = 0; h < height2[i]; h++)
				{
					for (var w = 0; w < width2[i]; w++)
					{
						// Pixels are read back in pass order, the same order in which the loop
						// above wrote them.
						preStream.Read(buf2, 0, buf2.Length);

						switch (i)
						{
							case 0:
								iX = 8 * w;
								iY = 8 * h;
								break;

							case 1:
								iX = 8 * w + 4;
								iY = 8 * h;
								break;

							case 2:
								iX = 4 * w;
								iY = 8 * h + 4;
								break;

							case 3:
								iX = 4 * w + 2;
								iY = 4 * h;
								break;

							case 4:
								iX = 2 * w;
								iY = 4 * h + 2;
								break;

							case 5:
								iX = 2 * w + 1;
								iY = 2 * h;
								break;

							case 6:
								iX = w;
								iY = 2 * h + 1;
								break;
						}

						// Each pass puts its pixel (w, h) at its start plus step times the index:
						// in pass 3, pixel (1, 2) goes to column 6 and row 8.
						outputStream.Position = ((iY * width) + iX) * bitsPerPixel;
						outputStream.Write(buf2, 0, buf2.Length);
					}
				}
			}

			return outputStream;
		}

		/// <summary>
		/// Returns whichever of left, above and upperLeft is nearest to left + above - upperLeft,
		/// preferring left and then above on ties. For left 10, above 20 and upperLeft 15, the
		/// estimate is 15 and the distances are 5, 5 and 0, so upperLeft is returned.
		/// </summary>
		private static int PaethPredictor(int left, int above, int upperLeft)
		{
			var p = above - upperLeft;
			var q = left - upperLeft;
			var r = p + q;

			var k = p < 0 ? -p : p;
			var d = q < 0 ? -q : q;
			var i = r < 0 ? -r : r;

			if (k <= d && k <= i)
			{
				return left;
			}

			if (d <= i)
			{
				return above;
			}

			return upperLeft;
		}
	}
}
