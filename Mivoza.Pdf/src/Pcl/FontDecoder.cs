/*
 * Builds a PdfEncoding from a PDF font dictionary and uses it to split shown-string bytes into
 * glyphs carrying a code and Unicode text. The constructor runs LoadEncoding once. A named
 * /Encoding picks a built-in instance or a same-named collection entry, a dictionary builds a
 * private base encoding patched by /Differences, and no /Encoding means WinAnsi. A /ToUnicode
 * stream then replaces that choice with a ToUnicodeCMapEncoding filled by ParseToUnicodeCMap
 * through ParseCharMap and ParseRangeMap. DecodeGlyphs chooses how many bytes form one code from
 * the encoding's runtime type.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using Mivoza.Pdf;
using Mivoza.Pdf.Content;


namespace Mivoza.Pdf.Pcl {
	internal class FontDecoder {
        #region Construction

        internal FontDecoder(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings) {
            this._encoding = LoadEncoding(fontDictionary, encodings);
		}

        #endregion

        #region Properties

        internal PdfEncoding Encoding {
            get {
                return this._encoding;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns one glyph per decoded code and never null; an empty array gives an empty list. A
        /// null encoding matches no type test and falls through to the last branch.
        /// </summary>
        internal List<PdfTextGlyph> DecodeGlyphs(byte[] text) {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            if (this._encoding is PdfBuiltInFontEncoding) {
                //Simple font type 0
                for (int i = 0; i < text.Length; i++) {
                    int charCode = (int)text[i];
                    PdfTextGlyph g = new PdfTextGlyph();
                    g.CharCode = charCode;
                    g.Text = new string(this._encoding.GetCodeText(charCode));
                    glyphs.Add(g);
                }
            }
            else if (this._encoding is PdfType3FontEncoding) {
                //Simple font type 3
                for (int i = 0; i < text.Length; i++) {
                    PdfTextGlyph g = new PdfTextGlyph();
                    // Bytes below 128 are single codes, and a byte of 128 or more joins the next
                    // one, so 0x81 0x40 gives 129 * 256 + 64 = 33088. A high byte in the last
                    // position stays single.
                    if (text[i] < 128 || i + 1 >= text.Length) {
                        int charCode = (int)text[i];
                        g.CharCode = charCode;
                        g.Text = new string(this._encoding.GetCodeText(charCode));
                    }
                    else {
                        int charCode = text[i] * 256 + text[i + 1];
						
						g.CharCode = charCode;
						g.CidCount = 2;
						g.Text = new string(this._encoding.GetCodeText(g.CharCode));
						i++;
					}
					glyphs.Add(g);
				}
			}
			else if (this._encoding is ToUnicodeCMapEncoding) {
				//CMap type 0
				ToUnicodeCMapEncoding encoding = this._encoding as ToUnicodeCMapEncoding;
				for (int i = 0; i < text.Length; i++) {
					PdfTextGlyph g = new PdfTextGlyph();
					// A byte counts as a one-byte code only when the CMap maps it. If the two-byte
					// code formed with the next byte is also mapped, that code wins and consumes
					// both bytes. When neither is mapped, CharCode keeps the value PdfTextGlyph
					// starts with.
					if (encoding.IsOneByteCodeMapped(text[i])) {
						g.CharCode = text[i];
					}

					if (i + 1 < text.Length) {
						int charCode = text[i] * 256 + text[i + 1];
						if (encoding.IsTwoByteCodeMapped(charCode)) {
							i++;
							g.CharCode = charCode;
							g.CidCount = 2;
						}
					}

					char[] chars = this._encoding.GetCodeText(g.CharCode);
					// Text stays unset when the encoding has no text for the code.
					if (chars != null) {
						g.Text = new string(chars);						
					}
					glyphs.Add(g);
				}
			}
			else if (this._encoding is CompositeFontEncoding || this._encoding is PdfIdentityEncoding) {
				//CMap type 2
				for (int i = 0; i < text.Length / 2; i++) {
					PdfTextGlyph g = new PdfTextGlyph();
					g.CidCount = 2;
					// Every two bytes form one code, high byte first. The loop runs Length / 2
					// times, so a trailing odd byte is dropped and five bytes yield two glyphs.
					g.CharCode = text[2 * i] * 256 + text[2 * i + 1];
					g.Text = new string(this._encoding.GetCodeText(g.CharCode));
					glyphs.Add(g);
				}
			}
			else {
                //WinAnsiEncoding
                for (int i = 0; i < text.Length; i++) {
                    PdfTextGlyph g = new PdfTextGlyph();
                    g.CharCode = text[i];
                    // The byte becomes a char without consulting the encoding, so byte 233 gives
                    // U+00E9 whatever encoding was loaded.
                    g.Text = ((char)text[i]).ToString();
                    glyphs.Add(g);
                }
            }

			return glyphs;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Works by writing into _encoding and then returns it. The field is reset first because
		/// the name overload of SetEncoding leaves it untouched for unknown names, and the null
		/// check below depends on that.
		/// </summary>
		private PdfEncoding LoadEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings) {
			//Null existing encoding
			this._encoding = null;

			if (fontDictionary[PdfNames.Encoding] != null) {
				PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
				if (encodingName != null) {
					this.SetEncoding(encodingName, false);
					// The collection is searched only for names outside the built-in set, and the
					// first entry with an equal Name wins.
					if (this._encoding == null && encodings != null) {
						//Check from the encodings
						for (int i = 0; i < encodings.Count; i++) {
							if (encodingName.Value == encodings[i].Name) {
								this._encoding = encodings[i];
								break;
							}
						}
					}
				}
				else {
					// An /Encoding value that is neither a name nor a dictionary leaves the
					// encoding null unless /ToUnicode follows.
					PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
					if (encodingDictionary != null) {
						this.SetEncoding(encodingDictionary);
					}
				}
			}
			else {
                //Use default
                this.SetEncoding(PdfNames.WinAnsiEncoding, false);
            }

			//Check does the font have ToUnicode cmap
			PdfCosStream toUnicodeCmapStream = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
			// A ToUnicode CMap always wins: the encoding chosen above is discarded, not merged.
			if (toUnicodeCmapStream != null) {
				this._encoding = new ToUnicodeCMapEncoding();
				this.ParseToUnicodeCMap(toUnicodeCmapStream);
			}

			return this._encoding;
		}

        /// <summary>
        /// createNew gives a private instance that /Differences may modify, while false shares the
        /// static Instance. CJK and Identity names always get the shared identity encoding, and an
        /// unknown name changes nothing.
        /// </summary>
        private void SetEncoding(PdfCosName encodingNames, bool createNew) {
            if (encodingNames.Value == "/StandardEncoding" || encodingNames.Value == "/AdobeStandardEncoding" || encodingNames.Value == "/WinAnsiEncoding") {
                this._encoding = createNew ? new PdfWinAnsiEncoding() : PdfWinAnsiEncoding.Instance;
				return;
			}
			else if (encodingNames.Value == "/PdfDocEncoding") {
				this._encoding = createNew ? new PdfDocEncoding() : PdfDocEncoding.Instance;
				return;
			}
			else if (encodingNames.Value == "/MacRomanEncoding") {
				this._encoding = createNew ? new MacRomanEncoding() : MacRomanEncoding.Instance;
				return;
			}
			else if (encodingNames.Value == "/UniGB-UCS2-H" || encodingNames.Value == "/UniGB-UCS2-V" ||
						encodingNames.Value == "/UniGB-UTF16-H" || encodingNames.Value == "/UniGB-UTF16-V" ||
						encodingNames.Value == "/UniCNS-UCS2-H" || encodingNames.Value == "/UniCNS-UCS2-V" ||
						encodingNames.Value == "/UniCNS-UTF16-H" || encodingNames.Value == "/UniCNS-UTF16-V" ||
						encodingNames.Value == "/UniJIS-UCS2-H" || encodingNames.Value == "/UniJIS-UCS2-V" ||
						encodingNames.Value == "/UniJIS-UTF16-H" || encodingNames.Value == "/UniJIS-UTF16-V" ||
						encodingNames.Value == "/UniKS-UCS2-H" || encodingNames.Value == "/UniKS-UCS2-V" ||
						encodingNames.Value == "/UniKS-UTF16-H" || encodingNames.Value == "/UniKS-UTF16-V" ||
						encodingNames.Value == "/Identity-H" || encodingNames.Value == "/Identity-V") {
				this._encoding = PdfIdentityEncoding.Instance;
			}
		}

		/// <summary>
		/// A missing or unrecognised /BaseEncoding falls back to a new WinAnsi instance, so the
		/// Differences loop always has an encoding to write into.
		/// </summary>
		private void SetEncoding(PdfCosDictionary encodingProperties) {
			//Determine base encoding
			PdfCosName baseEncodingName = encodingProperties[PdfNames.BaseEncoding] as PdfCosName;
			if (baseEncodingName == null) {
				baseEncodingName = PdfNames.WinAnsiEncoding;
			}

			this.SetEncoding(baseEncodingName, true);
			if (this._encoding == null) {
				this.SetEncoding(PdfNames.WinAnsiEncoding, true);
			}

			//Check differences
			PdfCosArray differencesList = encodingProperties[PdfNames.Differences] as PdfCosArray;
			// A number in the array sets the current code; each name takes that code and then
			// advances it. For [32 /a /b], /a maps 32 and /b maps 33. Names that resolve to
			// nothing still advance the code, and Substring(1) drops the leading slash.
			if (differencesList != null) {
				int charCode = 0;
				for (int i = 0; i < differencesList.Length; i++) {
					PdfCosName diffentenceGlyphName = differencesList[i] as PdfCosName;
					if (diffentenceGlyphName != null) {
						string glyphName = diffentenceGlyphName.Value.Substring(1);
						char unicode;
						if (PdfAdobeGlyphList.GlyphMap.TryGetValue(glyphName, out unicode)) {
							this._encoding.SetCodeText(charCode, unicode.ToString());
						}
						else if (glyphName.StartsWith("uni")) {
							//check does the glyph name have unicode value encoded in the name
							glyphName = glyphName.Substring(3);

							// Only a uni name with exactly four hex digits is decoded, so uni00E9
							// maps to U+00E9 and longer forms are skipped.
							if (glyphName.Length == 4) {
								int unicodeUTF16 = 0;
								if (Int32.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicodeUTF16)) {
									this._encoding.SetCodeText(charCode, ((char)unicodeUTF16).ToString());
								}
							}
						}

						charCode++;
					}
					else {
						PdfCosNumber numberCode = differencesList[i] as PdfCosNumber;
						if (numberCode != null) {
							charCode = (int)numberCode.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works on whole 64 KB reads. A read holding a begin marker only sets its flag, later
		/// reads go to ParseRangeMap or ParseCharMap, and a read holding the matching end marker
		/// clears the flag.
		/// </summary>
		private void ReadToUnicodeBlocks(PdfCosStream toUnicodeCmapStream) {
			//Get decoded stream
			byte[] buffer = new byte[1024 * 64];

			byte[] beginbfrangeArray = new byte[] { 98, 101, 103, 105, 110, 98, 102, 114, 97, 110, 103, 101 };             //beginbfrange
			bool beginbfrangeFound = false;
			byte[] endbfrangeArray = new byte[] { 101, 110, 100, 98, 102, 114, 97, 110, 103, 101 };                         //endbfrange

			byte[] beginbfcharArray = new byte[] { 98, 101, 103, 105, 110, 98, 102, 99, 104, 97, 114 };                         //beginbfchar
			bool beginbfcharFound = false;
			byte[] endbfcharArray = new byte[] { 101, 110, 100, 98, 102, 99, 104, 97, 114 };                        //endbfchar

			int length = 0;
			PdfBlockStream decodedStream = toUnicodeCmapStream.DecodedStream as PdfBlockStream;
			while ((length = decodedStream.Read(buffer)) > 0) {
				if (PdfSyntaxHelper.IndexOf(buffer, 0, beginbfrangeArray) >= 0) {
					beginbfrangeFound = true;
				}
				else {
					if (beginbfrangeFound) {
						if (PdfSyntaxHelper.IndexOf(buffer, 0, endbfrangeArray) >= 0) {
							beginbfrangeFound = false;
							continue;
						}
						this.ParseRangeMap(buffer, length);
					}

					if (PdfSyntaxHelper.IndexOf(buffer, 0, beginbfcharArray) >= 0) {
						beginbfcharFound = true;
					}
					else if (beginbfcharFound) {
						if (PdfSyntaxHelper.IndexOf(buffer, 0, endbfcharArray) >= 0) {
							beginbfcharFound = false;
						}
						else {
							this.ParseCharMap(buffer, length);
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the decoded CMap token by token. Strings are rewritten into mapBuffer as hex text
		/// inside angle brackets, each byte as two hexTable characters with the high nibble first,
		/// so the parse helpers always read one textual form. numberCodes counts the strings of the
		/// current entry, and mapLength is the text collected for it.
		/// </summary>
		private void ParseToUnicodeCMap(PdfCosStream toUnicodeCmapStream) {
			byte[] symbolBuffer = new byte[1024 * 16];
			byte[] mapBuffer = new byte[1024 * 16];
			int mapLength = 0;
			byte[] hexTable = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };

			bool beginbfrangeFound = false;
			bool beginbfcharFound = false;

			PdfBlockStream decodedStream = toUnicodeCmapStream.DecodedStream as PdfBlockStream;

			bool processedAllCMapContent = false;
			int length = 0;
			int numberCodes = 0;
			
			ContentTokenType token;

			CosObjectParser contentLexer = new CosObjectParser(decodedStream);

			while (!processedAllCMapContent) {
				length = contentLexer.Lexer.ReadToken(symbolBuffer, out token);
				// A negative length from the lexer ends parsing at once.
				if (length < 0) {
					processedAllCMapContent = true;
					return;
				}

				switch(token) {
					case ContentTokenType.EndStream:
					case ContentTokenType.EndOfInput: {
							processedAllCMapContent = true;
							break;
						}
					// In bfrange an array destination follows the two source strings. The bracket
					// tokens are copied as raw bytes, so ParseRangeMap sees the brackets and
					// switches to one destination per code.
					case ContentTokenType.ArrayStart: {
							//Collect the destination of the character range map
							while (token != ContentTokenType.ArrayEnd && token != ContentTokenType.EndStream && token != ContentTokenType.EndOfInput) {
								if (token == ContentTokenType.ArrayStart) {
									mapBuffer = EnsureMapCapacity(mapBuffer, mapLength + length);
									Array.Copy(symbolBuffer, 0, mapBuffer, mapLength, length);
									mapLength += length;
								}
								else if (token == ContentTokenType.String) {
									mapBuffer = EnsureMapCapacity(mapBuffer, mapLength + 2 * length + 2);
									mapBuffer[mapLength++] = (byte)'<';
									for (int i = 0; i < length; i++) {
										mapBuffer[mapLength++] = hexTable[symbolBuffer[i] / 16]; //Most significant 4 bits
										mapBuffer[mapLength++] = hexTable[symbolBuffer[i] % 16]; //Less significant 4 bits
									}

									mapBuffer[mapLength++] = (byte)'>';
								}
								length = contentLexer.Lexer.ReadToken(symbolBuffer, out token);
							}

							if (token == ContentTokenType.ArrayEnd) {
								mapBuffer = EnsureMapCapacity(mapBuffer, mapLength + length);
								Array.Copy(symbolBuffer, 0, mapBuffer, mapLength, length);
								mapLength += length;
								if (beginbfrangeFound) {
									this.ParseRangeMap(mapBuffer, mapLength);
								}
								numberCodes = 0;
								mapLength = 0;
							}
							else {
								// The stream ending inside an array stops parsing, and the
								// unfinished entry is never used.
								processedAllCMapContent = true;
							}
							break;
						}
					case ContentTokenType.String: {
							mapBuffer = EnsureMapCapacity(mapBuffer, mapLength + 2 * length + 2);
							mapBuffer[mapLength++] = (byte)'<';
							for (int i = 0; i < length; i++) {
								mapBuffer[mapLength++] = hexTable[symbolBuffer[i] / 16]; //Most significant 4 bits
								mapBuffer[mapLength++] = hexTable[symbolBuffer[i] % 16]; //Less significant 4 bits
							}

							mapBuffer[mapLength++] = (byte)'>';
							numberCodes++;
							// In bfchar the second string completes a source and destination pair.
							// In bfrange two strings are not enough, so collection continues.
							if (numberCodes == 2) {
								//character map
								if (beginbfcharFound) {
									this.ParseCharMap(mapBuffer, mapLength);
									numberCodes = 0;
									mapLength = 0;
								}
								else if (!beginbfrangeFound) {
									//it is some other command 
									//e.g. <D800> <FF0D>	<DD61>
									//Ignore
									numberCodes = 0;
									mapLength = 0;
								}
							}

							// Only a bfrange entry reaches three strings; the third is one
							// destination for the whole range.
							if (numberCodes == 3) {
								//character range map
								if (beginbfrangeFound) {
									this.ParseRangeMap(mapBuffer, mapLength);
								}
								numberCodes = 0;
								mapLength = 0;
							}
							break;
						}
					case ContentTokenType.Operator: {
							//Buffer should contain either begin or end of bfchar or bfrange
							string beginCommand = PdfWinAnsiEncoding.Instance.Decode(symbolBuffer, 0, length);
							// The keyword is decoded through WinAnsi only for comparison. A begin
							// keyword also drops any partial entry collected before it.
							if (beginCommand == "beginbfchar") {
								beginbfcharFound = true;
								numberCodes = 0;
								mapLength = 0;
							}
							if (beginCommand == "beginbfrange") {
								beginbfrangeFound = true;
								numberCodes = 0;
								mapLength = 0;
							}

							if (beginCommand == "endbfchar") {
								beginbfcharFound = false;
							}
							if (beginCommand == "endbfrange") {
								beginbfrangeFound = false;
							}
							break;
						}
					case ContentTokenType.StartXref:
					case ContentTokenType.Xref: {
							break;
						}
				}
			}
		}
		/// <summary>
		/// Returns the same array when it is already large enough, otherwise a larger copy, so
		/// callers must keep the returned array. For 16384 bytes with 16400 required, the new
		/// length is 32768.
		/// </summary>
		private static byte[] EnsureMapCapacity(byte[] buffer, int required) {
			if (required <= buffer.Length) {
				return buffer;
			}
			byte[] larger = new byte[Math.Max(required, buffer.Length * 2)];
			Array.Copy(buffer, 0, larger, 0, buffer.Length);
			return larger;
		}
		//beginbfrange
		private void ParseRangeMap(byte[] characterRangeBuffer, int length) {
			// Parses one entry: a low code, a high code, then either one destination or a
			// bracketed list. The first two hex groups become the source range, and bytesDst
			// records their byte length. Every later group is a destination whose hex digits are
			// read four at a time as UTF-16 units.
			int[] srcCharCode = new int[2];
			int[] bytesDst = new int[2];

			int numberCodes = 0;

			List<List<char>> dst = new List<List<char>>();
			List<char> utf16CharArray = new List<char>();
			int dstCode = 0;
			int byteCount = 0;
			bool withinBrackets = false;
			bool withinSquareBrackets = false;
			for (int j = 0; j < length; j++) {

				if (characterRangeBuffer[j] == '<') {
					withinBrackets = true;
				}
				else if (characterRangeBuffer[j] == '>') {
					withinBrackets = false;
					if (withinSquareBrackets) {
						dst.Add(utf16CharArray);
						utf16CharArray = new List<char>();
					}
					else {
						if (numberCodes < 2) {
							bytesDst[numberCodes] = byteCount / 2;
							srcCharCode[numberCodes++] = dstCode;
						}
						// Once both source codes are read, the flag is set so the next group is
						// collected as a destination even outside square brackets.
						if (numberCodes >= 2) {
							withinSquareBrackets = true;
						}
					}
					dstCode = 0;
					byteCount = 0;
				}
				else if (characterRangeBuffer[j] == '[') {
					withinSquareBrackets = true;
				}
				else if (characterRangeBuffer[j] == ']') {
					withinSquareBrackets = false;
				}
				else if (withinBrackets) {
					dstCode = (dstCode << 4) + ContentStreamLexer.HexDigitValue(characterRangeBuffer[j]);
					byteCount++;
					// Only complete four-digit groups become characters, so a two-digit
					// destination adds nothing and the range is skipped below.
					if (byteCount == 4) {
						if (withinSquareBrackets) {
							utf16CharArray.Add((char)dstCode);
							dstCode = 0;
							byteCount = 0;
						}
					}
				}
			}

			// A single destination is stepped per code by raising its last character, so low 0x20,
			// high 0x22 and destination 0041 map to A, B and C. Every code's length is the byte
			// length of the low source code.
			if (dst.Count == 1) {
				List<char> t = dst[0];
				if (t.Count == 0) {
					return;
				}
				int lastChar = t[t.Count - 1];
				for (int i = srcCharCode[0]; i <= srcCharCode[1]; i++) {
					string dstString = new string(t.ToArray());
					this._encoding.SetCodeText(i, dstString);

					((ToUnicodeCMapEncoding)this._encoding).SetCodeLength(i, bytesDst[0]);

					lastChar++;
					t[t.Count - 1] = (char)lastChar;
				}
			}
			else {
				// With a list, code low + k takes entry k, and codes past the list's end stay
				// unmapped.
				List<char> t = null;
				for (int i = srcCharCode[0]; i <= srcCharCode[1]; i++) {

					if (i - srcCharCode[0] >= dst.Count) {
						break;
					}
					t = dst[i - srcCharCode[0]];

					string dstString = new string(t.ToArray());
					this._encoding.SetCodeText(i, dstString);

					((ToUnicodeCMapEncoding)this._encoding).SetCodeLength(i, bytesDst[0]);
				}
			}
		}
		//beginbfchar
		private void ParseCharMap(byte[] characterMapBuffer, int length) {
			// Same scan for a bfchar pair: the first hex group is the source code and the later
			// groups are the destination. The mapping is stored only when exactly one destination
			// was collected.
			int[] charCode = new int[1];
			int[] bytesDst = new int[1];

			int numberCodes = 0;

			List<List<char>> dst = new List<List<char>>();
			List<char> utf16CharArray = new List<char>();
			int dstCode = 0;
			int byteCount = 0;
			bool withinBrackets = false;
			bool withinSquareBrackets = false;
			for (int j = 0; j < length; j++) {

				if (characterMapBuffer[j] == '<') {
					withinBrackets = true;
				}
				else if (characterMapBuffer[j] == '>') {
					withinBrackets = false;
					if (withinSquareBrackets) {
						dst.Add(utf16CharArray);
						utf16CharArray = new List<char>();
					}
					else {
						bytesDst[numberCodes] = byteCount / 2;
						charCode[numberCodes++] = dstCode;
						if (numberCodes >= 1) {
							withinSquareBrackets = true;
						}
					}
					dstCode = 0;
					byteCount = 0;
				}
				else if (withinBrackets) {
					dstCode = (dstCode << 4) + ContentStreamLexer.HexDigitValue(characterMapBuffer[j]);
					byteCount++;
					if (byteCount == 4) {
						if (withinSquareBrackets) {
							utf16CharArray.Add((char)dstCode);
							dstCode = 0;
							byteCount = 0;
						}
					}
				}
			}

			if (dst.Count == 1) {
				string dstString = new string(dst[0].ToArray());
				this._encoding.SetCodeText(charCode[0], dstString);

				((ToUnicodeCMapEncoding)this._encoding).SetCodeLength(charCode[0], bytesDst[0]);
			}
		}

		#endregion

		#region Data

		/// <summary>
		/// Set once during construction and read by DecodeGlyphs. The map parsers add to it and
		/// cast it to ToUnicodeCMapEncoding. It stays null when /Encoding is an unknown name
		/// missing from the collection and there is no /ToUnicode.
		/// </summary>
		PdfEncoding _encoding;

		#endregion
	}
}
