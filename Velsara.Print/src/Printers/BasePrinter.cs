/*
 * Turns document text into the byte stream sent to a printer or preview, and lets each subclass
 * supply its own control sequences. Settings are copied once in the constructor. After that, the
 * text helpers work in characters against NumberOfCharsPrintedOnRow and reach bytes through
 * GetBytes, which optionally strips accents and then encodes through the injected IStringEncoder.
 * Wrapping helpers return ready bytes with LineFeed inserted, while BlankSpace, PrintLine and
 * PrintDoubleLine return strings the caller still passes to GetBytes. A separate buffer collects
 * an item row across several calls until GetInternalString wraps it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velsara.Common.Extensions;
using Velsara.Common.Interfaces;
using Velsara.Print.Models;
using Velsara.Print.Resources;


namespace Velsara.Print.Printers
{
      public abstract class BasePrinter
      {
            /// <summary>
            /// Each subclass supplies these sequences; one that has no such command may return an
            /// empty array, which adds nothing to the output.
            /// </summary>
            public abstract byte[] CharSet { get; }
            public abstract byte[] BoldOn { get; }
            public abstract byte[] BoldOff { get; }
            public abstract byte[] NormalFont { get; }
            public abstract byte[] SmallFont { get; }

            /// <summary>
            /// Defaults used by subclasses that do not override them; each get allocates a new
            /// array, so modifying one result cannot alter later ones.
            /// </summary>
            public virtual byte[] PrinterInit => new byte[] { 27, 64 };
            public virtual byte[] LineFeed => new byte[] { 10 };
            public virtual byte[] CutPaper => new byte[] { 29, 86, 66, 1 };

            /// <summary>
            /// When the special-chars flag is set, the parsed settings bytes win even if they are
            /// empty, so an unparsable setting yields no drawer sequence rather than this default.
            /// </summary>
            public virtual byte[] OpenCashDrawer => IsSpecialCharsForOpenCashDrawerAllowed ? this.SpecialCharsForOpenCashDrawer : new byte[] { 27, 112, 0, 50, 250 };

            /// <summary>
            /// These options stay publicly writable after construction; GetBytes and the layout
            /// helpers read them on every call, so a change takes effect at once.
            /// </summary>
            public bool IsPrintedWithoutDiacritic { get; set; }

            public int NumberOfCharsPrintedOnRow { get; set; }

            public int NumberOfAppendedLines { get; set; }

            public bool IsPaperCut { get; set; }

            public bool IsCashDrawerOpened { get; set; }

            public bool IsSpecialCharsForOpenCashDrawerAllowed { get; set; }

            /// <summary>
            /// Filled only in the constructor, so turning IsSpecialCharsForOpenCashDrawerAllowed on
            /// afterwards leaves it empty and OpenCashDrawer then returns an empty array.
            /// </summary>
            public byte[] SpecialCharsForOpenCashDrawer { get; set; }

            /// <summary>
            /// Buffer for one item row built across calls to AddToInternalItemString; it persists
            /// until ClearInternalItemString, so reading it does not reset it.
            /// </summary>
            private string itemRowInternal = string.Empty;

            /// <summary>
            /// Performs all text encoding in GetBytes.
            /// </summary>
            private readonly IStringEncoder stringEncoder;

            /// <summary>
            /// printerSettings must not be null, since each option is read from it; only its values
            /// are kept, not the object.
            /// </summary>
            protected BasePrinter(PrinterSettings printerSettings, IStringEncoder stringEncoder)
            {
                  this.stringEncoder = stringEncoder;

                  this.IsPrintedWithoutDiacritic = printerSettings.IsPrintedWithoutDiacritic;
                  this.NumberOfCharsPrintedOnRow = printerSettings.NumberOfCharsPrintedOnRow;
                  this.NumberOfAppendedLines = printerSettings.NumberOfAppendedLines;
                  this.IsPaperCut = printerSettings.IsPaperCut;
                  this.IsCashDrawerOpened = printerSettings.IsCashDrawerOpened;
                  this.IsSpecialCharsForOpenCashDrawerAllowed = printerSettings.IsSpecialCharsForOpenCashDrawerAllowed;
                  // Parsed once here into bytes; ConvertDataInHexaToBytes defines the accepted
                  // format.
                  this.SpecialCharsForOpenCashDrawer = this.GetSpecialCharsForOpenCashDrawer(printerSettings);
            }

            /// <summary>
            /// Appends without separators or wrapping, so callers include any spaces between pieces
            /// themselves.
            /// </summary>
            public void AddToInternalItemString(string inputString)
            {
                  this.itemRowInternal += inputString;
            }

            /// <summary>
            /// Wraps the whole buffer at the row width with no centering and keeps trailing
            /// whitespace. The buffer is left intact, so callers clear it before building the next
            /// row.
            /// </summary>
            public IEnumerable<byte> GetInternalString()
            {
                  var result = this.FormatLongString(this.itemRowInternal);

                  return result;
            }

            public void ClearInternalItemString()
            {
                  this.itemRowInternal = string.Empty;
            }

            /// <summary>
            /// Builds a run of the given character, e.g. BlankSpace(3, '.') gives "...".
            /// </summary>
            public string BlankSpace(int number = 1, char defaultCharacter = ' ')
            {
                  // Zero or negative counts yield an empty string. The string constructor would
                  // throw on a negative count, and CenterString and PlaceNextString produce one
                  // when text is wider than the space.
                  if (number < 1)
                  {
                        number = 0;
                  }

                  var result = new string(defaultCharacter, number);

                  return result;
            }

            /// <summary>
            /// A full-width row of hyphens, returned as text with no line feed; width 32 gives 32
            /// characters.
            /// </summary>
            public string PrintLine()
            {
                  var result = this.BlankSpace(this.NumberOfCharsPrintedOnRow, '-');

                  return result;
            }

            /// <summary>
            /// Same as PrintLine but with '=' characters.
            /// </summary>
            public string PrintDoubleLine()
            {
                  var result = this.BlankSpace(this.NumberOfCharsPrintedOnRow, '=');

                  return result;
            }

            /// <summary>
            /// Applies the row width. With leaveWhitespaceAtEnd false, trailing whitespace is
            /// trimmed first so it cannot spill onto an extra row; the null-conditional passes null
            /// on unchanged.
            /// </summary>
            public IEnumerable<byte> FormatLongString(string inputString, bool center = false, bool leaveWhitespaceAtEnd = true)
            {
                  var result = this.FormatLongString(leaveWhitespaceAtEnd ? inputString : inputString?.TrimEnd(), this.NumberOfCharsPrintedOnRow, center);

                  return result;
            }

            /// <summary>
            /// Rozdeleni a odradkovani retezce
            /// </summary>
            private IEnumerable<byte> FormatLongString(string inputString, int length, bool center)
            {
                  // Cuts the text into chunks of length characters and follows every full chunk
                  // with LineFeed. The last chunk gets none, so the caller decides how the line
                  // ends. With length 32 and 70 characters: 0-31 plus line feed, 32-63 plus line
                  // feed, then the 6-character rest. Input that the IsNullOrWhiteSpace extension
                  // rejects gives an empty list.
                  var result = new List<byte>();
                  if (inputString.IsNullOrWhiteSpace())
                  {
                        return result;
                  }

                  var totalLength = inputString.Length;
                  var start = 0;

                  while (start < totalLength)
                  {
                        // Strictly greater, so a remainder equal to length is the final piece
                        // without a line feed; text of exactly 64 characters at width 32 gets one
                        // line feed, not two.
                        if ((totalLength - start) > length)
                        {
                              var str = inputString.Substring(start, length);
                              var input = this.GetBytes(str);
                              result.AddRange(input);
                              result.AddRange(this.LineFeed);
                              // length must be positive, since each pass advances start by it.
                              start += length;
                        }
                        else
                        {
                              var lastLength = totalLength - start;
                              var str = inputString.Substring(start, lastLength);
                              // Only the final piece is centered, because full rows already span
                              // the width.
                              if (center)
                              {
                                    str = this.CenterString(str);
                              }

                              var input = this.GetBytes(str);
                              result.AddRange(input);
                              start += lastLength;
                        }
                  }

                  return result;
            }

            /// <summary>
            /// Metoda roziduje string na kousky podle zadane velikosti a zarovna doprava.
            /// </summary>
            public IEnumerable<byte> FormatLongStringWithLeftPadding(string inputString, int leftPadding)
            {
                  // Trims the text and passes the row width minus leftPadding to the Split
                  // extension as the piece size. Each piece is printed after leftPadding spaces,
                  // with a line feed between pieces but none after the last. At width 32 and
                  // leftPadding 4, pieces are sized to 28 and each is indented by 4.
                  var result = new List<byte>();
                  if (inputString.IsNullOrWhiteSpace())
                  {
                        return result;
                  }

                  var partsOfInputString = inputString.Trim().Split(this.NumberOfCharsPrintedOnRow - leftPadding).ToList();
                  for (var i = 0; i < partsOfInputString.Count; i++)
                  {
                        var item = partsOfInputString[i];
                        result.AddRange(this.GetBytes(this.BlankSpace(leftPadding, ' ')));
                        // Each piece is trimmed again, so a piece that started or ended with a
                        // space prints shorter than the available width.
                        result.AddRange(this.GetBytes(new string(item.ToArray()).Trim()));
                        if (i < partsOfInputString.Count - 1)
                        {
                              result.AddRange(this.LineFeed);
                        }
                  }

                  return result;
            }

            /// <summary>
            /// Pads on the left only, with (width - length) / 2 spaces by integer division; width
            /// 32 and 7 characters gives 12 spaces and nothing after the text. Text wider than the
            /// row gives a negative count, which BlankSpace turns into no padding.
            /// </summary>
            private string CenterString(string inputString)
            {
                  var length = (this.NumberOfCharsPrintedOnRow - inputString.Length) / 2;
                  var result = this.BlankSpace(length, ' ') + inputString;

                  return result;
            }

            /// <summary>
            /// Zjisteni, zda se string vejde na stejny radek nebo se musi string vypsat na dalsi radek
            /// </summary>
            public IEnumerable<byte> PlaceNextString(string nextString, int availableSpace, int availableSpaceOnNextRow, int spaceBefore = 1, bool toRight = true)
            {
                  // If spaceBefore plus the text exceeds availableSpace, a line feed starts a new
                  // row that uses availableSpaceOnNextRow. With toRight the text is padded to end
                  // at the right edge, otherwise it is preceded by spaceBefore spaces. Example:
                  // availableSpace 10, "123.45", spaceBefore 1 needs 7, which fits, so toRight
                  // pads 4 spaces. A 12-character text needs 13, so a line feed follows and, with
                  // 32 on the next row, 20 spaces are padded.
                  var result = new List<byte>();
                  if ((spaceBefore + nextString.Length) > availableSpace)
                  {
                        result.AddRange(this.LineFeed);
                        // No text precedes it on the new row, so the gap is dropped; this matters
                        // only when toRight is false.
                        spaceBefore = 0;
                        availableSpace = availableSpaceOnNextRow;
                  }

                  // If the text is wider than the space, the negative count becomes no padding at
                  // all.
                  result.AddRange(this.GetBytes(this.BlankSpace(toRight ? availableSpace - nextString.Length : spaceBefore, ' ')));
                  result.AddRange(this.GetBytes(nextString));

                  return result;
            }

            /// <summary>
            /// Default encoding used by every helper here: optional accent stripping, then encoding
            /// by the encoder under the name held in Strings.CodePage852.
            /// </summary>
            public byte[] GetBytes(string inputString)
            {
                  if (this.IsPrintedWithoutDiacritic)
                  {
                        inputString = this.ReplaceChars(inputString);
                  }

                  var result = this.stringEncoder.EncodeString(inputString, Strings.CodePage852);

                  return result;
            }

            /// <summary>
            /// Tries a caller-chosen encoding name and falls back to the default GetBytes if the
            /// encoder throws for any reason. The fallback runs ReplaceChars a second time, which
            /// changes nothing because replaced letters are already plain.
            /// </summary>
            public byte[] GetBytes(string inputString, string encodingName)
            {
                  if (this.IsPrintedWithoutDiacritic)
                  {
                        inputString = this.ReplaceChars(inputString);
                  }

                  try
                  {
                        return this.stringEncoder.EncodeString(inputString, encodingName);
                  }
                  catch (Exception)
                  {
                        return this.GetBytes(inputString);
                  }
            }

            /// <summary>
            /// Maps accented Czech letters, lower and upper case, to their base letters, e.g.
            /// "Žluťoučký" becomes "Zlutoucky". Letters outside the table, such as ö, pass to the
            /// encoder unchanged. The table is rebuilt on every call, and each pair is applied to
            /// the whole string in turn.
            /// </summary>
            private string ReplaceChars(string inputString)
            {
                  Dictionary<char, char> charsToBeReplaced = new Dictionary<char, char>()
                                                             {
                                                                   {
                                                                         'á', 'a'
                                                                   },
                                                                   {
                                                                         'í', 'i'
                                                                   },
                                                                   {
                                                                         'é', 'e'
                                                                   },
                                                                   {
                                                                         'ú', 'u'
                                                                   },
                                                                   {
                                                                         'ě', 'e'
                                                                   },
                                                                   {
                                                                         'š', 's'
                                                                   },
                                                                   {
                                                                         'č', 'c'
                                                                   },
                                                                   {
                                                                         'ř', 'r'
                                                                   },
                                                                   {
                                                                         'ž', 'z'
                                                                   },
                                                                   {
                                                                         'ď', 'd'
                                                                   },
                                                                   {
                                                                         'ť', 't'
                                                                   },
                                                                   {
                                                                         'ň', 'n'
                                                                   },
                                                                   {
                                                                         'ý', 'y'
                                                                   },
                                                                   {
                                                                         'ů', 'u'
                                                                   },
                                                                   {
                                                                         'Á', 'A'
                                                                   },
                                                                   {
                                                                         'Í', 'I'
                                                                   },
                                                                   {
                                                                         'É', 'E'
                                                                   },
                                                                   {
                                                                         'Ú', 'U'
                                                                   },
                                                                   {
                                                                         'Ě', 'E'
                                                                   },
                                                                   {
                                                                         'Š', 'S'
                                                                   },
                                                                   {
                                                                         'Č', 'C'
                                                                   },
                                                                   {
                                                                         'Ř', 'R'
                                                                   },
                                                                   {
                                                                         'Ž', 'Z'
                                                                   },
                                                                   {
                                                                         'Ď', 'D'
                                                                   },
                                                                   {
                                                                         'Ť', 'T'
                                                                   },
                                                                   {
                                                                         'Ň', 'N'
                                                                   },
                                                                   {
                                                                         'Ý', 'Y'
                                                                   },
                                                                   {
                                                                         'Ů', 'U'
                                                                   }
                                                             };
                  foreach (var pair in charsToBeReplaced)
                  {
                        inputString = inputString.Replace(pair.Key, pair.Value);
                  }

                  return inputString;
            }

            /// <summary>
            /// Returns an empty array when the option is off or the text is blank; otherwise it
            /// parses the text as hexadecimal bytes.
            /// </summary>
            private byte[] GetSpecialCharsForOpenCashDrawer(PrinterSettings printerSettings)
            {
                  if (!printerSettings.IsSpecialCharsForOpenCashDrawerAllowed || printerSettings.SpecialCharsForOpenCashDrawer.IsNullOrWhiteSpace())
                  {
                        return new byte[0];
                  }

                  return this.ConvertDataInHexaToBytes(printerSettings.SpecialCharsForOpenCashDrawer);
            }

            private byte[] ConvertDataInHexaToBytes(string text)
            {
                  try
                  {
                        // Splits on hyphens, drops empty or whitespace pieces, and parses each
                        // piece as a base-16 byte, so "0A-FF" and "0A--FF" both give 10 and 255. A
                        // piece that is not hex or exceeds FF, such as "100", throws, and the
                        // whole result becomes empty rather than partial.
                        return text.Split('-')
                                   .Where(
                                          x => !string.IsNullOrWhiteSpace(x)
                                         )
                                   .Select(
                                           x => Convert.ToByte(x, 16)
                                          )
                                   .ToArray();
                  }
                  catch (Exception)
                  {
                  }

                  return new byte[0];
            }
      }
}
