/*
 * Splits a PDF-style content stream into tokens, reading one byte at a time from a PdfStream.
 * ReadToken is the entry point. It skips whitespace and % comments, then uses the first byte of a
 * token to choose what to do. It either returns a delimiter kind at once or hands off to ReadName,
 * ReadLiteralString, ReadHexString or ReadNumber; a bare word goes through ReadName and then
 * MatchKeyword. Every reader shares the stream position and the caller's buffer, and writes
 * decoded bytes into it up to buffer.Length. Where a token ends on a byte that belongs to the next
 * token, the reader steps back one byte with Seek(-1, SeekOrigin.Current), so the next call starts
 * on that byte.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Pcl
{
    //
    // Content stream lexer
    //
    internal class ContentStreamLexer
    {
        /// <summary>
        /// The one read position shared by every method here. Each push-back is a Seek(-1,
        /// SeekOrigin.Current), so the lexer relies on the stream allowing a one-byte step back.
        /// </summary>
        private PdfStream stream;

        /// <summary>
        /// Only keeps the stream and reads nothing, so the first token is taken from wherever the
        /// stream's position is when ReadToken is first called.
        /// </summary>
        internal ContentStreamLexer(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Accepts ASCII '0'-'9', 'A'-'F' and 'a'-'f'. The end-of-stream value -1 falls outside
        /// every range and gives false.
        /// </summary>
        internal static bool IsHexDigit(int value)
        {
            return ((value >= 0x30 && value <= 0x39) || (value >= 0x41 && value <= 0x46) || (value >= 0x61 && value <= 0x66));
        }

        /// <summary>
        /// Converts an ASCII hex digit to its value, so 'B' gives 11. Any other byte gives 0, so
        /// callers check with IsHexDigit first.
        /// </summary>
        internal static int HexDigitValue(int value)
        {
            if (value >= 0x30 && value <= 0x39)
            {
                return value - 0x30;
            }
            else if (value >= 0x41 && value <= 0x46)
            {
                // Letters are offset from their first letter and then raised by 10, so 'D' (0x44)
                // gives 0x44 - 0x41 + 10 = 13 and 'f' (0x66) gives 0x66 - 0x61 + 10 = 15.
                return value - 0x41 + 10;
            }
            else if (value >= 0x61 && value <= 0x66)
            {
                return value - 0x61 + 10;
            }
            return 0;
        }


        /// <summary>
        /// Matches the first length bytes of buffer against a fixed set of keywords. The first byte
        /// picks the candidates, and the length plus every byte must match exactly. A length of
        /// zero or any unmatched word gives Operator.
        /// </summary>
        internal static ContentTokenType MatchKeyword(byte[] buffer, int length)
        {
            // With length 0, buffer[0] may still hold a byte from an earlier token, so the switch
            // is skipped and the word becomes Operator.
            if (length > 0)
            {
                // Inside each case the length is compared first, and && stops at the first false
                // test, so bytes past length are never read.
                switch (buffer[0])
                {
                    case 0x66: // 'f'
                        {
                            // Only the exact five bytes match; "falsey" has length 6, leaves the
                            // case and ends as Operator.
                            if (length == 5 && buffer[0] == 0x66 && buffer[1] == 0x61 && buffer[2] == 0x6C && buffer[3] == 0x73 && buffer[4] == 0x65)
                            {
                                return ContentTokenType.False;
                            }
                            break;
                        }
                    case 0x65: // 'e'
                        {
                            // The two words that begin with 'e' are told apart by length first, 6
                            // for endobj and 9 for endstream.
                            if (length == 6 && buffer[0] == 0x65 && buffer[1] == 0x6E && buffer[2] == 0x64 && buffer[3] == 0x6F && buffer[4] == 0x62 && buffer[5] == 0x6A)
                            {
                                return ContentTokenType.EndObj;
                            }
                            else if (length == 9 && buffer[0] == 0x65 && buffer[1] == 0x6E && buffer[2] == 0x64 && buffer[3] == 0x73 && buffer[4] == 0x74 && buffer[5] == 0x72 && buffer[6] == 0x65 && buffer[7] == 0x61 && buffer[8] == 0x6D)
                            {
                                return ContentTokenType.EndStream;
                            }
                            break;
                        }
                    case 0x52: // 'R'
                        {
                            // Only the one-byte word R matches; a longer word that starts with R,
                            // such as RG, gives Operator.
                            if (length == 1 && buffer[0] == 0x52)
                            {
                                return ContentTokenType.Reference;
                            }
                            break;
                        }
                    // The bytes in these three cases are checked against the same words as 't'.
                    // Since buffer[0] is compared again, they always end with Operator.
                    case 0x70:
                    case 0x71:
                    case 0x72:
                    case 0x74: // 't'
                        {
                            // Lengths 4 and 7 separate true from trailer before any byte past the
                            // first is compared.
                            if (length == 4 && buffer[0] == 0x74 && buffer[1] == 0x72 && buffer[2] == 0x75 && buffer[3] == 0x65)
                            {
                                return ContentTokenType.True;
                            }
                            else if (length == 7 && buffer[0] == 0x74 && buffer[1] == 0x72 && buffer[2] == 0x61 && buffer[3] == 0x69 && buffer[4] == 0x6C && buffer[5] == 0x65 && buffer[6] == 0x72)
                            {
                                return ContentTokenType.Trailer;
                            }
                            break;
                        }
                    case 0x6E: // 'n'
                        {
                            // The word null maps to Null; "nul" or "nulls" fail the length test
                            // and give Operator.
                            if (length == 4 && buffer[0] == 0x6E && buffer[1] == 0x75 && buffer[2] == 0x6C && buffer[3] == 0x6C)
                            {
                                return ContentTokenType.Null;
                            }
                            break;
                        }
                    case 0x73: // 's'
                        {
                            // stream has length 6 and startxref length 9, so a word like "stroke"
                            // (length 6) reaches the byte tests and fails at its fourth byte.
                            if (length == 6 && buffer[0] == 0x73 && buffer[1] == 0x74 && buffer[2] == 0x72 && buffer[3] == 0x65 && buffer[4] == 0x61 && buffer[5] == 0x6D)
                            {
                                return ContentTokenType.Stream;
                            }
                            else if (length == 9 && buffer[0] == 0x73 && buffer[1] == 0x74 && buffer[2] == 0x61 && buffer[3] == 0x72 && buffer[4] == 0x74 && buffer[5] == 0x78 && buffer[6] == 0x72 && buffer[7] == 0x65 && buffer[8] == 0x66)
                            {
                                return ContentTokenType.StartXref;
                            }
                            break;
                        }
                    case 0x6F: // 'o'
                        {
                            // The three bytes of obj give Obj; "obj2" fails the length test.
                            if (length == 3 && buffer[0] == 0x6F && buffer[1] == 0x62 && buffer[2] == 0x6A)
                            {
                                return ContentTokenType.Obj;
                            }
                            break;
                        }
                    case 0x78: // 'x'
                        {
                            // The four bytes of xref give Xref, the only keyword that starts with
                            // 'x'.
                            if (length == 4 && buffer[0] == 0x78 && buffer[1] == 0x72 && buffer[2] == 0x65 && buffer[3] == 0x66)
                            {
                                return ContentTokenType.Xref;
                            }
                            break;
                        }
                    // A first byte that no keyword starts with, such as 'T' in "Tj", goes straight
                    // to the Operator result.
                    default:
                        {
                            break;
                        }
                }
            }
            // Every case that does not return exits through break, so all unmatched words arrive
            // here.
            return ContentTokenType.Operator;
        }

        /// <summary>
        /// Consumes bytes for as long as PdfSyntaxHelper.IsWhiteSpace accepts them. The first
        /// rejected byte is pushed back so the caller reads it next; at end of stream nothing is
        /// pushed back.
        /// </summary>
        internal void SkipWhiteSpace()
        {
            int current          = 0;
            bool done            = false;

            while (done == false)
            {
                current = this.stream.ReadByte();

                if (PdfSyntaxHelper.IsWhiteSpace(current) == false)
                {
                    if (current != -1)
                    {
                        this.stream.Seek(-1, SeekOrigin.Current);
                    }

                    done = true;
                }
            }
        }

        /// <summary>
        /// Consumes bytes up to and including the first CR or LF, or until the end of stream. After
        /// a CR LF pair only the CR is consumed; the LF is then read by ReadToken as whitespace.
        /// ReadToken calls this after a '%', so the comment text never reaches the buffer.
        /// </summary>
        internal void SkipLine()
        {
            int current  = 0;
            bool done    = false;

            while (done == false)
            {
                current = this.stream.ReadByte();

                if (current == 10 || current == 13 || current == -1)
                {
                    done = true;
                }
            }
        }

        /// <summary>
        /// Reads a number token into buffer and returns how many bytes were stored; tokenType
        /// starts as Integer and becomes Real once a '.' is seen. Example: "-12.5"
        /// stores five bytes and reports Real, while "42" stores two and keeps
        /// Integer.
        /// </summary>
        internal int ReadNumber(byte[] buffer, out ContentTokenType tokenType)
        {
            // count is both the next write position in buffer and the returned length.
            int count           = 0;

            bool hasDecimalPoint = false;
            bool hasIntegerPart  = false;

            //
            // Check if decimal separator (.) found
            //
            int current     = this.stream.ReadByte();

            tokenType       = ContentTokenType.Integer;

            // The first byte decides how the number starts: a '.' goes straight to the fraction,
            // and a sign or digit starts the integer part. This first store has no length check,
            // so buffer needs room for at least one byte.
            switch (current)
            {
                // At end of stream nothing is stored, so the result is 0 bytes with the Integer
                // kind.
                case -1: // EOF
                    {
                        break;
                    }
                // A leading '.' skips the integer loop; ".5" stores '.' and then '5' in the
                // fraction loop, giving 2 bytes and Real.
                case 46: // .
                    {
                        buffer[count++]        = (byte)(current);

                        tokenType               = ContentTokenType.Real;
                        hasDecimalPoint         = true;

                        break;
                    }
                // A sign is accepted only as the first byte. In "1-2" the later '-' ends the
                // number with "1", and the next ReadToken call reads "-2".
                case 43: // +
                case 45: // -
                case 48: // 0
                case 49: // 1
                case 50: // 2
                case 51: // 3
                case 52: // 4
                case 53: // 5
                case 54: // 6
                case 55: // 7
                case 56: // 8
                case 57: // 9
                    {
                        buffer[count++]        = (byte)(current);

                        hasIntegerPart = true;

                        break;
                    }
                // The byte is returned to the stream and the result is 0 bytes, Integer. ReadToken
                // only calls this method on a sign, digit or '.', so it never takes this path.
                default:
                    {
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;
                    }
            }

            if (hasIntegerPart)
            {
                bool done = false;

                // The buffer length bounds the loop. When the buffer is full, reading stops and
                // any digits that remain stay in the stream for the next call.
                while (count < buffer.Length)
                {
                    current = this.stream.ReadByte();

                    switch (current)
                    {
                        // End of stream stops the loop without a push-back, since there is no byte
                        // to return.
                        case -1: // EOF
                            {
                                done = true;

                                break;
                            }
                        // The '.' is stored and ends this loop; hasDecimalPoint then hands control
                        // to the fraction loop below.
                        case 46: // .
                            {
                                buffer[count++]        = (byte)current;
                                tokenType               = ContentTokenType.Real;
                                hasDecimalPoint         = true;
                                done                    = true;

                                break;
                            }
                        case 48: // 0
                        case 49: // 1
                        case 50: // 2
                        case 51: // 3
                        case 52: // 4
                        case 53: // 5
                        case 54: // 6
                        case 55: // 7
                        case 56: // 8
                        case 57: // 9
                            {
                                buffer[count++]        = (byte)current;

                                break;
                            }
                        // Any other byte (whitespace, a delimiter, a letter or a second sign) is
                        // returned to the stream and ends the number.
                        default:
                            {
                                this.stream.Seek(-1, SeekOrigin.Current);
                                done = true;

                                break;
                            }
                    }

                    if (done)
                    {
                        break;
                    }
                }
            }

            //
            // Decimal separator found, so reading the fractional part
            //
            if (hasDecimalPoint)
            {
                bool done = false;

                // Only digits continue the fraction. A second '.' ends the number, so "1.2.3"
                // gives "1.2" and leaves ".3" to be read as the next token.
                while (count < buffer.Length)
                {
                    current = this.stream.ReadByte();

                    switch (current)
                    {
                        case -1: // EOF
                            {
                                done = true;

                                break;
                            }
                        case 48: // 0
                        case 49: // 1
                        case 50: // 2
                        case 51: // 3
                        case 52: // 4
                        case 53: // 5
                        case 54: // 6
                        case 55: // 7
                        case 56: // 8
                        case 57: // 9
                            {
                                buffer[count++]        = (byte)current;

                                break;
                            }
                        default:
                            {
                                // The byte that ends the fraction is returned so the next token
                                // starts on it.
                                this.stream.Seek(-1, SeekOrigin.Current);
                                done = true;

                                break;
                            }
                    }

                    if (done)
                    {
                        break;
                    }
                }
            }

            // The kind depends only on whether a '.' was stored, so "." alone gives 1 byte and
            // Real, while "-" alone gives 1 byte and Integer.
            return(count);
        }

        /// <summary>
        /// Reads the bytes of a name or bare word, starting after any '/' the caller already
        /// consumed. It decodes #hh escapes and returns the number of bytes stored. Each pass
        /// stores at most one byte, so the count check at the top of the loop keeps every write
        /// inside buffer.
        /// </summary>
        internal int ReadName(byte[] buffer)
        {
            int count           = 0;
            bool done           = false;

            while (count < buffer.Length)
            {
                int current = this.stream.ReadByte();

                switch (current)
                {
                    // End of stream ends the name with the bytes read so far.
                    case -1: // EOF
                        {
                            done = true;
                            break;
                        }

                    // A whitespace or delimiter byte ends the name and is returned to the stream,
                    // so in "/Name/Other" the read stops at the second '/' and that '/' starts the
                    // next token.
                    case 0:  // NUL
                    case 9:  // HORIZONTAL TAB
                    case 10: // LINE FEED
                    case 12: // FORM FEED
                    case 13: // CARRIAGE RETURN

                    case 32: // space
                    case 37: // %
                    case 40: // (
                    case 41: // )
                    case 47: // /
                    case 60: // <
                    case 62: // >
                    case 91: // [
                    case 93: // ]
                    case 123: // {
                    case 125: // }
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            done = true;

                            break;
                        }

                    // A '#' and two hex digits become one byte, so "#2f" gives (2 << 4) + 15 = 47.
                    // The '#' itself is never stored.
                    case 35: // #
                        {
                            //
                            // Hexadecimal input.
                            //
                            int high    = 0;
                            current     = this.stream.ReadByte();

                            switch (current)
                            {
                                case -1: // EOF
                                    {
                                        done = true;

                                        break;
                                    }

                                case 48: // 0
                                case 49: // 1
                                case 50: // 2
                                case 51: // 3
                                case 52: // 4
                                case 53: // 5
                                case 54: // 6
                                case 55: // 7
                                case 56: // 8
                                case 57: // 9
                                    {
                                        // The digit becomes the high nibble, so '4' gives 0x40.
                                        high = (current - 0x30) << 4;
                                        break;
                                    }

                                case 97: // a
                                case 98: // b
                                case 99: // c
                                case 100: // d
                                case 101: // e
                                case 102: // f
                                    {
                                        high = (current - 0x61 + 10) << 4;
                                        break;
                                    }

                                case 65: // A
                                case 66: // B
                                case 67: // C
                                case 68: // D
                                case 69: // E
                                case 70: // F
                                    {
                                        high = (current - 0x41 + 10) << 4;
                                        break;
                                    }

                                // If the byte after '#' is not a hex digit, that byte is returned
                                // to the stream and the name ends without storing anything for the
                                // '#'. For example, "A#G" gives "A" and leaves "G" to be read
                                // next.
                                default:
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                        done = true;

                                        break;
                                    }
                            }

                            // This break leaves only the outer switch; the done check after it
                            // then ends the loop.
                            if (done)
                            {
                                break;
                            }

                            //
                            // Lower hexadecimal.
                            //
                            current = this.stream.ReadByte();
                            switch (current)
                            {
                                // When the stream ends after one digit, the high nibble is stored
                                // alone, so "#4" at the end gives 0x40.
                                case -1: // EOF
                                    {
                                        buffer[count++] = (byte)high;
                                        done = true;

                                        break;
                                    }
                                case 48: // 0
                                case 49: // 1
                                case 50: // 2
                                case 51: // 3
                                case 52: // 4
                                case 53: // 5
                                case 54: // 6
                                case 55: // 7
                                case 56: // 8
                                case 57: // 9
                                    {
                                        current -= 0x30;

                                        break;
                                    }
                                case 97: // a
                                case 98: // b
                                case 99: // c
                                case 100: // d
                                case 101: // e
                                case 102: // f
                                    {
                                        // The expression subtracts 0x61 - 10 = 0x57, the same as
                                        // current - 0x61 + 10, so 'b' (0x62) becomes 11.
                                        current -= 0x61 - 10;

                                        break;
                                    }
                                case 65: // A
                                case 66: // B
                                case 67: // C
                                case 68: // D
                                case 69: // E
                                case 70: // F
                                    {
                                        current -= 0x41 - 10;

                                        break;
                                    }
                                // If the second byte is not a hex digit, it is returned to the
                                // stream and the name ends. Nothing is stored for the escape, and
                                // the first digit stays consumed.
                                default:
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                        done = true;

                                        break;
                                    }
                            }

                            if (done)
                            {
                                break;
                            }

                            // The two nibbles are combined into one byte: "#41" gives 0x40 + 1 =
                            // 0x41.
                            buffer[count++] = (byte)(high + current);
                            break;
                        }
                    default:
                        {
                            // Every byte not handled above is stored unchanged, including bytes
                            // above 0x7F.
                            buffer[count++] = (byte)current;
                            break;
                        }
                }

                if (done)
                {
                    break;
                }
            }

            return(count);
        }

        /// <summary>
        /// Reads a string literal after the opening '(' that ReadToken consumed. It decodes
        /// escapes, keeps balanced inner parentheses, and returns the string's length in bytes.
        /// </summary>
        internal int ReadLiteralString(byte[] buffer)
        {
            int count                   = 0;
            // endOfString holds the length to return. It is set when the matching ')' or the end
            // of stream is found, and at those points count is forced to buffer.Length to stop the
            // loop.
            int endOfString             = 0;

            // Starts at 1 to account for the '(' already consumed, so the matching ')' brings it
            // to 0.
            int bracketDepth            = 1;

            int octetValue              = 0;
            int current                 = 0;

            // Each pass stores at most one byte, so this check keeps every write inside buffer.
            while (count < buffer.Length)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    case -1: // EOF
                        {
                            endOfString = count;
                            // Setting count to buffer.Length ends the while loop at its next test,
                            // and the real length has already been saved in endOfString.
                            count       = buffer.Length;

                            break;
                        }

                    // An unescaped inner '(' is stored and raises the depth, so "(a(b)c)" gives
                    // "a(b)c", 5 bytes.
                    case 40: // (
                        {
                            bracketDepth++;

                            buffer[count++] = (byte)current;

                            break;
                        }

                    case 41: // )
                        {
                            bracketDepth--;

                            // Only the ')' that brings the depth back to 0 ends the string; it is
                            // consumed but not stored.
                            if (bracketDepth == 0)
                            {
                                endOfString = count;
                                count       = buffer.Length;
                            }
                            else
                            {
                                buffer[count++] = (byte)current;
                            }

                            break;
                        }

                    // The backslash is consumed and never stored; the byte after it decides what,
                    // if anything, is written.
                    case 92: // \ -- reverse solidus
                        {
                            //
                            // Decode escape sequence.
                            //
                            current = this.stream.ReadByte();
                            // In this inner switch, continue resumes the while loop directly, and
                            // break reaches the continue after the switch, so every case goes on
                            // to the next byte.
                            switch (current)
                            {
                                // A backslash before LF joins the two lines, and nothing is
                                // stored.
                                case 0x0A: // \LF, end-of-line marker '\n'
                                    {
                                        continue;
                                    }
                                // If the stream ends right after a backslash, the string ends with
                                // the bytes stored so far.
                                case -1:
                                    {
                                        endOfString = count;
                                        count       = buffer.Length;

                                        continue;
                                    }
                                // The letter escapes map to control bytes: n to LF 0x0A, r to CR
                                // 0x0D, t to tab 0x09, b to backspace 0x08 and f to form feed
                                // 0x0C.
                                case 0x6E: // n
                                    {
                                        buffer[count++] = 0x0A;

                                        break;
                                    }
                                case 0x72: // r
                                    {
                                        buffer[count++] = 0x0D;

                                        break;
                                    }
                                case 0x74: // t
                                    {
                                        buffer[count++] = 0x09;

                                        break;
                                    }
                                case 0x62: // b
                                    {
                                        buffer[count++] = 0x08;

                                        break;
                                    }
                                case 0x66: // f
                                    {
                                        buffer[count++] = 0x0C;

                                        break;
                                    }
                                // An escaped parenthesis is stored without changing bracketDepth,
                                // so "(a\)b)" gives "a)b".
                                case 0x28: // (
                                    {
                                        buffer[count++] = 0x28;

                                        break;
                                    }
                                case 0x29: // )
                                    {
                                        buffer[count++] = 0x29;

                                        break;
                                    }
                                case 0x5C: // \
                                    {
                                        buffer[count++] = 0x5C;

                                        break;
                                    }
                                case 0x30: // 0
                                case 0x31: // 1
                                case 0x32: // 2
                                case 0x33: // 3
                                case 0x34: // 4
                                case 0x35: // 5
                                case 0x36: // 6
                                case 0x37: // 7
                                case 0x38: // 8
                                case 0x39: // 9
                                    {
                                        //
                                        // Octal escape sequence.
                                        //
                                        octetValue = current - 0x30;

                                        current = this.stream.ReadByte();
                                        if (current >= 0x30 && current <= 0x39)
                                        {
                                            octetValue = octetValue * 8 + (current - 0x30);

                                            current = this.stream.ReadByte();
                                            if (current >= 0x30 && current <= 0x39)
                                            {
                                                octetValue = octetValue * 8 + (current - 0x30);
                                            }
                                            else if (current != -1)
                                            {
                                                this.stream.Seek(-1, SeekOrigin.Current);
                                            }
                                        }
                                        else if (current != -1)
                                        {
                                            // A byte that is not a digit is returned to the
                                            // stream, so "\1a" stores the byte 1 and then reads
                                            // 'a' as an ordinary byte.
                                            this.stream.Seek(-1, SeekOrigin.Current);
                                        }

                                        // The cast keeps only the low 8 bits, so "\777" (511) is
                                        // stored as 255.
                                        buffer[count++]        = (byte)octetValue;
                                        continue;
                                    }
                                case 0x0D: // \CR, ignore line break
                                    {
                                        //
                                        // If escaped line break CR+LF, skip LF as well.
                                        //
                                        current = this.stream.ReadByte();
                                        // A backslash before CR, or before a CR LF pair, also
                                        // joins lines; a byte after the CR that is not LF is
                                        // returned to the stream.
                                        if (current != 0x0A && current != -1)
                                        {
                                            //
                                            // Revert last read operation.
                                            //
                                            this.stream.Seek(-1, SeekOrigin.Current);
                                        }

                                        continue;
                                    }
                                default:
                                    {
                                        //
                                        // Ignore escape sequence for undefined escape symbol.
                                        //
                                        buffer[count++] = (byte)(current);
                                        continue;
                                    }
                            }
                            continue;
                        }

                    default:
                        {
                            // Ordinary bytes, including unescaped line breaks, are stored
                            // unchanged.
                            buffer[count++] = (byte)current;
                            break;
                        }
                }
            }

            // Returns endOfString rather than count, because count was forced to buffer.Length to
            // end the loop.
            return(endOfString);
        }

        /// <summary>
        /// Reads a hex string after the '&lt;' that ReadToken consumed. It pairs hex digits into
        /// bytes up to the closing '&gt;' and returns the number of bytes stored, so "&lt;48
        /// 65&gt;" gives 0x48 and 0x65.
        /// </summary>
        internal int ReadHexString(byte[] buffer)
        {
            int count                   = 0;
            int endOfString             = 0;
            // started is true while a high nibble is waiting for its low digit.
            bool started                = false;
            int highNibble              = 0;
            int current                 = 0;

            while (count < buffer.Length)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    case -1: // EOF
                        {
                            endOfString = count;
                            count       = buffer.Length;

                            break;
                        }

                    // Whitespace is skipped even between the two digits of a pair, so "<4 8>"
                    // gives the single byte 0x48.
                    case 0x00: // NUL
                    case 0x09: // Horizontal Tab
                    case 0x0A: // Line feed
                    case 0x0B: // Vertical Tab
                    case 0x0C: // Form feed
                    case 0x0D: // Carriage return
                    case 0x20: // Space
                        {
                            break;
                        }


                    // The closing '>' is consumed, so the next token starts after it.
                    case 0x3E:
                        {
                            endOfString = count;
                            count       = buffer.Length;

                            break;
                        }

                    default:
                        {
                            // Bytes that are neither hex digits, whitespace nor '>' are skipped
                            // without ending the string.
                            if (IsHexDigit(current))
                            {
                                if (started)
                                {
                                    // The waiting nibble and the new digit form one byte: '4' and
                                    // '8' give 4*16 + 8 = 72.
                                    buffer[count] = (byte)(highNibble * 16 + HexDigitValue(current));
                                    count++;
                                }
                                else
                                {
                                    highNibble = HexDigitValue(current);
                                }

                                started = !started;
                            }

                            break;
                        }
                }
            }

            return(endOfString);
        }

        /// <summary>
        /// Reads one token and reports its kind through tokenType. It returns the number of bytes
        /// placed in buffer, which is 0 for kinds that carry no text, such as brackets and
        /// dictionary markers, or -1 for the Invalid kind.
        /// </summary>
        internal int ReadToken(byte[] buffer, out ContentTokenType tokenType)
        {
            int count            = 0;
            int current          = 0;

            bool reading        = true;

            // Whitespace and comments fall through to the next pass; every other case returns, or
            // clears reading to reach the Invalid result.
            while (reading)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    case -1: // EOF
                        {
                            // End of stream is reported as the EndOfInput kind with zero
                            // length.
                            tokenType   = ContentTokenType.EndOfInput;

                            return(count);
                        }

                    case 0x00: // NUL
                    case 0x09: // Horizontal Tab
                    case 0x0A: // Line feed
                    case 0x0C: // Form feed
                    case 0x0D: // Carriage return
                    case 0x20: // Space
                        {
                            // The first whitespace byte is already consumed; SkipWhiteSpace takes
                            // the rest, and the loop then reads the token's first byte.
                            SkipWhiteSpace();
                            break;
                        }

                    case 0x25: // %
                        {
                            // A comment runs to the end of its line and is skipped, after which
                            // the loop looks for a token again.
                            SkipLine();
                            break;
                        }

                    case 0x2F: // /
                        {
                            // The '/' has been consumed and is not stored, so "/Font" gives 4
                            // bytes, "Font".
                            count                    = ReadName(buffer);
                            tokenType                = ContentTokenType.Name;

                            return(count);
                        }

                    case 0x28: // (
                        {
                            // The '(' has been consumed, which is why ReadLiteralString starts its
                            // depth at 1.
                            count                    = ReadLiteralString(buffer);
                            tokenType                = ContentTokenType.String;

                            return(count);
                        }

                    case 0x29: // )
                        {
                            // A ')' outside any string has no token kind; leaving the loop leads
                            // to the Invalid result and -1.
                            tokenType      = ContentTokenType.Invalid;
                            reading        = false;

                            continue;
                        }

                    case 0x3C: // <
                        {
                            // One byte of lookahead tells "<<" from the start of a hex string.
                            current = this.stream.ReadByte();

                            if (current == 0x3C) // <<
                            {
                                // Both '<' bytes are consumed and nothing is stored, so the count
                                // is 0.
                                tokenType = ContentTokenType.DictionaryStart;
                            }
                            else
                            {
                                // The byte after '<' is returned so ReadHexString sees it; for
                                // "<>" that byte is the '>', giving an empty string of 0 bytes.
                                this.stream.Seek(-1, SeekOrigin.Current);

                                count                    = ReadHexString(buffer);
                                tokenType                = ContentTokenType.String;
                            }

                            return(count);
                        }

                    case 0x3E: // >
                        {
                            // A single '>' consumes the byte after it as well and returns -1 with
                            // the Invalid kind, just like a stray ')'.
                            current = this.stream.ReadByte();

                            if (current == 0x3E) // >>
                            {
                                // Both '>' bytes are consumed and nothing is stored.
                                tokenType = ContentTokenType.DictionaryEnd;

                                return(count);
                            }
                            else
                            {
                                tokenType      = ContentTokenType.Invalid;
                                reading        = false;

                                continue;
                            }
                        }

                    case 0x5B: // [
                        {
                            // Each single-byte delimiter here returns its kind with count still 0
                            // and stores nothing in buffer.
                            tokenType = ContentTokenType.ArrayStart;

                            return(count);
                        }

                    case 0x5D: // ]
                        {
                            tokenType = ContentTokenType.ArrayEnd;

                            return(count);
                        }

                    case 0x7B: // {
                        {
                            tokenType = ContentTokenType.ProcedureStart;

                            return(count);
                        }

                    case 0x7D: // }
                        {
                            tokenType = ContentTokenType.ProcedureEnd;

                            return(count);
                        }

                    // A leading '.' counts as the start of a number, so ".5" goes to ReadNumber
                    // rather than ReadName.
                    case 0x2D: // -
                    case 0x2B: // +
                    case 0x2E: // .
                    case 0x30: // 0
                    case 0x31: // 1
                    case 0x32: // 2
                    case 0x33: // 3
                    case 0x34: // 4
                    case 0x35: // 5
                    case 0x36: // 6
                    case 0x37: // 7
                    case 0x38: // 8
                    case 0x39: // 9
                        {
                            // The first byte is pushed back so that ReadNumber sees the sign, the
                            // digit or the '.'.
                            this.stream.Seek(-1, SeekOrigin.Current);
                            count                    = ReadNumber(buffer, out tokenType);

                            return(count);
                        }
                    default:
                        {
                            // The first byte of the bare word is returned so ReadName stores it.
                            // "true" then gives True, and "Tj" gives Operator with 2 bytes.
                            this.stream.Seek(-1, SeekOrigin.Current);

                            count                    = ReadName(buffer);
                            // MatchKeyword matches the bytes against fixed keywords. Any other word,
                            // including an empty one, is given the Operator kind.
                            tokenType                = MatchKeyword(buffer, count);

                            return(count);
                        }
                }
            }

            // Reached only when a stray ')' or a '>' not followed by '>' clears reading. The -1
            // result lets callers tell this apart from a valid token of length 0.
            tokenType = ContentTokenType.Invalid;

            return(-1);
        }
    }
}
