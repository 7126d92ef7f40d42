/*
 * Decodes CCITT fax-compressed image data (the plain run-length form, Group 3 with one- or
 * two-dimensional lines, and Group 4) into packed one-bit rows. Decode walks the image row by row,
 * switches to the strip that holds each row, and resets the bit reader and the run buffers through
 * SetupState and PrepareDecode before DecodeRows picks a loop by compression. Each loop reads
 * codes from a bit accumulator through table lookups, builds the line as alternating run lengths
 * in the shared runs array, and FillRuns paints those runs into the output bytes. Two-dimensional
 * lines are decoded against the previous line's runs, which sit in a second region of the same
 * array; the two regions swap after each row.
 */
namespace Mivoza.Pdf.Pcl
{
    internal partial class TiffFaxDecoder
    {
        #region Fields

        /// <summary>
        /// Code tables read by TableEntry.Lookup; each entry takes three ints, indexed by the
        /// peeked bits.
        /// </summary>
        private static readonly int[] modeTable;
        private static readonly int[] whiteTable;
        private static readonly int[] blackTable;
        /// <summary>
        /// Indexed by run lengths from 1 to 8 in FillRuns, and shifted right by the bit offset
        /// within the byte.
        /// </summary>
        private static readonly byte[] fillMasks;
        /// <summary>
        /// PrepareDecode picks one of these two tables by fillOrder, and every input byte is mapped
        /// through the chosen table before it enters the accumulator.
        /// </summary>
        private static readonly byte[] bitReverseTable;
        private static readonly byte[] noBitReverseTable;

        #endregion

        #region faxdecode

        /// <summary>
        /// Returns one output row of rowByteCount bytes per image row, height rows in all. The
        /// result of DecodeRows is not checked, so a row that fails part way is still written with
        /// whatever FillRuns produced.
        /// </summary>
        internal Mivoza.Pdf.Core.PdfBlockStream Decode()
        {
            var output = new Mivoza.Pdf.Core.PdfBlockStream();

            // A single row buffer is reused for every row; FillRuns overwrites only the bits
            // covered by the runs it is given.
            var buffer = new byte[rowByteCount];

            var currentStrip = -1;

            for (var i = 0; i < height; i++)
            {
                // With rowsPerStrip 64, row 130 falls in strip 130 / 64 = 2. A rowsPerStrip of 0
                // reads every row from strip 0.
                var strip = rowsPerStrip != 0 ? i / rowsPerStrip : 0;

                // Starting a new strip discards any bits left from the previous strip and rebuilds
                // the run buffers, so the first line of every strip is decoded against an
                // all-white reference line.
                if (strip != currentStrip)
                {
                    input = strips[strip];

                    inputPosition = 0;
                    inputLength = input.Length;

                    SetupState();

                    PrepareDecode((short)0);

                    currentStrip = strip;
                }

                // Passing exactly rowByteCount makes each decode loop below run for one row per
                // call.
                DecodeRows(buffer, 0, rowByteCount, 0);

                output.Write(buffer, 0, rowByteCount);
            }

            return output;
        }

        internal bool Setup()
        {
            return SetupState();
        }

        /// <summary>
        /// Resets the bit reader and seeds the reference line; options is not read. This must
        /// follow SetupState, which sets referenceRunsStart and allocates runs.
        /// </summary>
        internal bool PrepareDecode(short options)
        {
            bitsAvailable = 0;
            bitAccumulator = 0;
            eolCount = 0;

            // The accumulator is consumed from its lowest bit upward, so bytes are remapped here
            // according to the stream's fill order.
            bitOrderTable = fillOrder == 1 ? bitReverseTable : noBitReverseTable;

            // A reference line holding one run of the full width followed by a zero acts as an
            // empty line above the first row. The first reference transition then lies at width.
            // For one-dimensional data referenceRunsStart is -1 and no reference is kept.
            if (referenceRunsStart >= 0)
            {
                runs[referenceRunsStart] = width;
                runs[referenceRunsStart + 1] = 0;
            }

            decodedRowCount = 0;

            return true;
        }

        /// <summary>
        /// count is a byte count and is consumed in whole rows of rowByteCount. Returns false for
        /// any other compression or when decoding stops early; flags is not read.
        /// </summary>
        internal bool DecodeRows(byte[] buffer, int offset, int count, short flags)
        {
            switch (compression)
            {
                case TiffCompression.CcittRle:
                    {
                        return Fax3Decode1D(buffer, offset, count);
                    }
                case TiffCompression.CcittFax3:
                    {
                        return Fax3Decode2D(buffer, offset, count);
                    }
                case TiffCompression.CcittFax4:
                    {
                        return Fax4Decode(buffer, offset, count);
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        internal bool DecodeStrip(byte[] buffer, int offset, int count, short flags)
        {
            return DecodeRows(buffer, offset, count, flags);
        }

        internal bool DecodeTile(byte[] buffer, int offset, int count, short flags)
        {
            return DecodeRows(buffer, offset, count, flags);
        }

        /// <summary>
        /// Steps the reference position forward two runs at a time, keeping the colour it points
        /// at, until it lies past linePosition or reaches width. With reference runs [10, 5, 20,
        /// ...], a position of 10 and linePosition 12, one step gives 10 + 5 + 20 = 35. Nothing
        /// moves while the current line has no runs yet.
        /// </summary>
        private void AdvanceReferencePosition(ref int position)
        {
            if (nextRunIndex != lineRunsStart)
            {
                while (position <= linePosition && position < width)
                {
                    position += runs[referenceRunIndex] + runs[referenceRunIndex + 1];
                    referenceRunIndex += 2;
                }
            }
        }

        private static void Swap(ref int first, ref int second)
        {
            int temp = first;
            first = second;
            second = temp;
        }

        /// <summary>
        /// Used by FillRuns to find four-byte-aligned indexes.
        /// </summary>
        private static bool IsMultipleOfFour(int value)
        {
            return 0 == (value & 3);
        }

        private static bool IsEven(int value)
        {
            return 0 == (value & 1);
        }

        /// <summary>
        /// Writes value into count bytes from offset and advances offset. Only counts from 1 to 7
        /// are written; FillRuns keeps the counts it passes in that range.
        /// </summary>
        private static void FillBytes(int count, byte[] buffer, ref int offset, byte value)
        {
            if (count <= 7 && count > 0)
            {
                for (int index = count; index > 0; index--)
                {
                    buffer[offset + index - 1] = value;
                }
                offset += count;
            }
        }

        /// <summary>
        /// Paints one line's runs into buffer, starting with bit 0 of byte offset as the high bit.
        /// Runs at even distance from start clear bits and runs at odd distance set them. Runs that
        /// would pass width are clamped in the array itself.
        /// </summary>
        private static void FillRuns(byte[] buffer, int offset, int[] runs, int start, int end, int width)
        {
            // Runs are handled in pairs, so an odd count gets a trailing zero-length run; runs
            // must have room for it at end.
            if ((end - start & 1) != 0)
            {
                runs[end] = 0;
                end++;
            }
            int position = 0;
            while (start < end)
            {
                int run = runs[start];
                // The unsigned comparisons also catch negative values, which become large, so a
                // negative run or an overshoot is cut to the remaining width - position.
                if ((uint)(position + run) > (uint)width || (uint)run > (uint)width)
                {
                    runs[start] = width - position;
                    run = runs[start];
                }
                if (run != 0)
                {
                    int index = offset + (position >> 3);
                    int bit = position & 7;
                    // With position 13 the run starts at byte 1, bit 5. A run of 10 is more than
                    // the 3 bits left in that byte, so it takes the multi-byte path.
                    if (run > (8 - bit))
                    {
                        if (bit != 0)
                        {
                            // 255 << (8 - bit) keeps the top bit positions of the partial byte,
                            // which belong to earlier runs, and clears the rest. With bit 5, 255
                            // << 3 keeps the top five bits and clears the low three, leaving 7
                            // bits of the example run of 10.
                            buffer[index] = (byte)((int)buffer[index] & 255 << (8 - bit));
                            index++;
                            run -= 8 - bit;
                        }
                        int byteCount = run >> 3;
                        if (byteCount != 0)
                        {
                            // Only runs of at least eight whole bytes use the aligned path. Single
                            // bytes are written until the index is a multiple of four, then a
                            // multiple of four bytes, which leaves fewer than four for FillBytes.
                            // With byteCount 13 at index 2: bytes 2 and 3 are written singly, then
                            // 8 bytes from 4 to 11, then FillBytes writes 12 to 14.
                            if (byteCount / 4 > 1)
                            {
                                while (byteCount != 0 && !IsMultipleOfFour(index))
                                {
                                    buffer[index] = 0;
                                    index++;
                                    byteCount--;
                                }
                                int aligned = byteCount - byteCount % 4;
                                byteCount -= aligned;

                                int limit = aligned + index;

                                while (index < limit)
                                {
                                    buffer[index] = 0;

                                    index++;
                                }
                            }
                            FillBytes(byteCount, buffer, ref index, 0);
                            // Keeps the bits that do not fill a whole byte; they start at the high
                            // end of the current byte.
                            run &= 7;
                        }
                        if (run != 0)
                        {
                            // 255 >> run clears the top run bits and keeps the remaining low bits,
                            // which belong to later runs.
                            buffer[index] &= (byte)((int)255 >> run);
                        }
                    }
                    else
                    {
                        buffer[index] &= (byte)~(fillMasks[run] >> bit);
                    }
                    position += runs[start];
                }
                run = runs[start + 1];
                if ((uint)(position + run) > (uint)width || (uint)run > (uint)width)
                {
                    runs[start + 1] = width - position;
                    run = runs[start + 1];
                }
                if (run != 0)
                {
                    int index = offset + (position >> 3);
                    int bit = position & 7;
                    if (run > (8 - bit))
                    {
                        if (bit != 0)
                        {
                            // Sets the low (8 - bit) bits of the partial byte, from position to
                            // the end of the byte.
                            buffer[index] |= (byte)((int)255 >> bit);
                            index++;
                            run -= 8 - bit;
                        }
                        int byteCount = run >> 3;
                        if (byteCount != 0)
                        {
                            if (byteCount / 4 > 1)
                            {
                                while (byteCount != 0 && !IsMultipleOfFour(index))
                                {
                                    buffer[index] = 255;
                                    index++;
                                    byteCount--;
                                }
                                int aligned = byteCount - byteCount % 4;
                                byteCount -= aligned;

                                int limit = aligned + index;
                                while (index < limit)
                                {
                                    buffer[index] = 255;

                                    index++;
                                }
                            }
                            FillBytes(byteCount, buffer, ref index, 255);
                            run &= 7;
                        }
                        if (run != 0)
                        {
                            // 65280 >> run cast to a byte sets the top run bits: for run 3, 0xFF00
                            // >> 3 is 0x1FE0, which is 0xE0 as a byte.
                            buffer[index] |= (byte)((int)65280 >> run);
                        }
                    }
                    else
                    {
                        buffer[index] |= (byte)((int)fillMasks[run] >> bit);
                    }
                    position += runs[start + 1];
                }
                start += 2;
            }
        }

        private bool IsInputExhausted()
        {
            return inputPosition >= inputLength;
        }

        /// <summary>
        /// Peeks at the lowest bitCount bits without consuming them; callers first make sure enough
        /// bits are buffered.
        /// </summary>
        private int GetBits(int bitCount)
        {
            return bitAccumulator & (1 << bitCount) - 1;
        }

        /// <summary>
        /// Consumes bits from the low end; the high bits that shift in are zero.
        /// </summary>
        private void ClearBits(int bitCount)
        {
            bitsAvailable -= bitCount;
            bitAccumulator >>= bitCount;
        }

        /// <summary>
        /// Adds at most one input byte, so this only guarantees bitCount when bitCount is at most
        /// 8. When the input is exhausted but some bits remain, bitsAvailable is raised to
        /// bitCount; the accumulator's high bits are zero, so reads past the end see zero padding.
        /// Returns false only when no bits at all are left.
        /// </summary>
        private bool EnsureBits8(int bitCount)
        {
            if (bitsAvailable < bitCount)
            {
                if (IsInputExhausted())
                {
                    if (bitsAvailable == 0)
                    {
                        return false;
                    }
                    bitsAvailable = bitCount;
                }
                else
                {
                    bitAccumulator |= bitOrderTable[input[inputPosition]] << bitsAvailable;
                    inputPosition++;
                    bitsAvailable += 8;
                }
            }
            return true;
        }

        /// <summary>
        /// Like EnsureBits8 but adds up to two bytes, enough for the 11- to 13-bit peeks of the
        /// run-code and line-end lookups.
        /// </summary>
        private bool EnsureBits16(int bitCount)
        {
            if (bitsAvailable < bitCount)
            {
                if (IsInputExhausted())
                {
                    if (bitsAvailable == 0)
                    {
                        return false;
                    }
                    bitsAvailable = bitCount;
                }
                else
                {
                    bitAccumulator |= bitOrderTable[input[inputPosition]] << bitsAvailable;
                    inputPosition++;
                    bitsAvailable += 8;
                    if (bitsAvailable < bitCount)
                    {
                        if (IsInputExhausted())
                        {
                            bitsAvailable = bitCount;
                        }
                        else
                        {
                            bitAccumulator |= bitOrderTable[input[inputPosition]] << bitsAvailable;
                            inputPosition++;
                            bitsAvailable += 8;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Peeks bitCount bits, looks up the entry they select, and consumes only the entry's own
        /// bit length. Any unread peeked bits stay buffered for the next code.
        /// </summary>
        private bool LookupModeCode(out TableEntry code, int bitCount)
        {
            if (!EnsureBits8(bitCount))
            {
                code = new TableEntry();
                return false;
            }
            code = TableEntry.Lookup(modeTable, GetBits(bitCount));
            ClearBits(code.BitLength);
            return true;
        }

        /// <summary>
        /// Same peek-then-consume pattern for run codes, with the black or white table chosen by
        /// the caller.
        /// </summary>
        private bool LookupRunCode(out TableEntry code, int bitCount, bool black)
        {
            if (!EnsureBits16(bitCount))
            {
                code = new TableEntry();
                return false;
            }
            code = TableEntry.Lookup(black ? blackTable : whiteTable, GetBits(bitCount));
            ClearBits(code.BitLength);
            return true;
        }

        /// <summary>
        /// Consumes the bits up to and including the 1 bit that ends a line-end marker. When
        /// eolCount is 0 it first slides one bit at a time until 11 zero bits are seen. When a
        /// decode loop has already recognised the marker, eolCount is 1 and this search is skipped.
        /// Whole zero bytes are dropped next, then single zero bits up to the first 1. Returns
        /// false when the input runs out before that.
        /// </summary>
        private bool SyncToEol()
        {
            if (eolCount == 0)
            {
                while (true)
                {
                    if (!EnsureBits16(11))
                    {
                        return false;
                    }
                    if (GetBits(11) == 0)
                    {
                        break;
                    }
                    ClearBits(1);
                }
            }

            while (true)
            {
                if (!EnsureBits8(8))
                {
                    return false;
                }
                if (GetBits(8) != 0)
                {
                    break;
                }
                ClearBits(8);
            }

            // The 8-bit check above leaves a non-zero bit among the buffered bits, so this loop
            // ends without reading more input.
            while (GetBits(1) == 0)
            {
                ClearBits(1);
            }
            ClearBits(1);

            eolCount = 0;
            return true;
        }

        /// <summary>
        /// Sizes runs from width rounded up to a multiple of 32, doubled for two-dimensional data
        /// so that room is left for both the current and the reference line. For width 1728: 1759 /
        /// 32 = 54, so 1728, doubled to 3456. runs gets 6912 entries, the current line starts at 0
        /// and the reference line at 3456. Returns false for a zero width or when a size would not
        /// fit in an int.
        /// </summary>
        private bool SetupState()
        {
            bool twoDimensional = compression == TiffCompression.CcittFax3 || compression == TiffCompression.CcittFax4;
            runs = null;

            int runCount = (width + 31) / 32 * 32;
            if (twoDimensional)
            {
                long doubled = runCount * 2L;
                if (doubled > int.MaxValue)
                {
                    return false;
                }
                runCount = (int)doubled;
            }
            if (runCount == 0 || runCount * 2L > int.MaxValue)
            {
                return false;
            }

            runs = new int[2 * runCount];
            currentRunsStart = 0;
            referenceRunsStart = twoDimensional ? runCount : -1;

            if (compression == TiffCompression.CcittFax3)
            {
                timerID = PcitureDictionary.currentWrapper;
            }

            referenceLine = twoDimensional ? new byte[rowByteCount + 1] : null;
            return true;
        }

        /// <summary>
        /// Decodes rows whose lines are each preceded by a line-end marker and coded only as
        /// white/black run pairs. The current line always starts at currentRunsStart, which never
        /// moves here. On failure the partial line is still painted into buffer before false is
        /// returned.
        /// </summary>
        private bool Fax3Decode1D(byte[] buffer, int offset, int count)
        {
            lineRunsStart = currentRunsStart;
            while (count > 0)
            {
                linePosition = 0;
                pendingRunLength = 0;
                nextRunIndex = lineRunsStart;

                if (!SyncToEol())
                {
                    CleanupRuns("Fax3Decode1D");
                    FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                    return false;
                }

                if (!Expand1D("Fax3Decode1D"))
                {
                    FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                    return false;
                }

                FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                offset += rowByteCount;
                count -= rowByteCount;
                decodedRowCount++;
            }
            return true;
        }

        /// <summary>
        /// Each row starts with a line-end marker followed by one tag bit. A non-zero bit means the
        /// row is coded as run pairs; zero means it is coded against the reference line.
        /// </summary>
        private bool Fax3Decode2D(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                linePosition = 0;
                pendingRunLength = 0;
                nextRunIndex = currentRunsStart;
                lineRunsStart = currentRunsStart;

                if (!SyncToEol() || !EnsureBits8(1))
                {
                    CleanupRuns("Fax3Decode2D");
                    FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                    return false;
                }

                int oneDimensional = GetBits(1);
                ClearBits(1);

                referenceRunIndex = referenceRunsStart;
                // The first reference run is the position of the first transition;
                // referenceRunIndex then points at the run after it.
                int referencePosition = runs[referenceRunIndex];
                referenceRunIndex++;

                bool decoded = oneDimensional != 0
                    ? Expand1D("Fax3Decode2D")
                    : Expand2D("Fax3Decode2D", referencePosition);

                if (!decoded)
                {
                    FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                    return false;
                }

                FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                // A zero run is stored after the painted runs so that later walks of this line as
                // the reference read a zero past its last run. The swap then makes this line the
                // reference and lets the next row overwrite the old reference.
                AddRun(0);
                Swap(ref currentRunsStart, ref referenceRunsStart);
                offset += rowByteCount;
                count -= rowByteCount;
                decodedRowCount++;
            }
            return true;
        }

        /// <summary>
        /// Closes a run whose length is any pending make-up length plus runLength. linePosition
        /// already includes the pending part, so only runLength is added here.
        /// </summary>
        private void AddRun(int runLength)
        {
            runs[nextRunIndex] = pendingRunLength + runLength;
            nextRunIndex++;
            linePosition += runLength;
            pendingRunLength = 0;
        }

        /// <summary>
        /// Makes the runs from lineRunsStart sum to exactly width. Runs past width are dropped from
        /// the end, a short line is padded with a run of the colour that comes next, and a zero run
        /// is added first when needed so the padding lands at an even distance from the start.
        /// Example with width 100 and runs [40, 30, 50] at position 120: 50 is dropped (70), the
        /// count is even, and a run of 30 is added, giving [40, 30, 30]. source is not read.
        /// </summary>
        private void CleanupRuns(string source)
        {
            if (pendingRunLength != 0)
            {
                AddRun(0);
            }
            if ((linePosition == width)) { }
            else
            {
                while (linePosition > width && nextRunIndex > lineRunsStart)
                {
                    nextRunIndex--;
                    linePosition -= runs[nextRunIndex];
                }
                if (linePosition < width)
                {
                    if (linePosition < 0)
                    {
                        linePosition = 0;
                    }
                    if ((nextRunIndex - lineRunsStart & 1) != 0)
                    {
                        AddRun(0);
                    }
                    AddRun(width - linePosition);
                }
                else if (linePosition > width)
                {
                    AddRun(width);
                    AddRun(0);
                }
            }
        }

        private void CleanupRunsAtEndOfData(string source)
        {
            CleanupRuns(source);
        }

        /// <summary>
        /// Reads alternating white and black codes until the line reaches width or another code
        /// ends it. Code 7 (white) or 8 (black) closes a run. Codes 9, 10 and 11 only add to
        /// linePosition and pendingRunLength, so the closing code's length is added to them. Code
        /// 12 marks that a line-end marker was read, through eolCount, which lets SyncToEol skip
        /// its search. Any other code ends the line. The white table is read with 12 bits and the
        /// black table with 13.
        /// </summary>
        private bool Expand1D(string source)
        {
            while (true)
            {
                TableEntry code;
                if (!LookupRunCode(out code, 12, false))
                {
                    CleanupRuns(source);
                    return false;
                }
                bool whiteDone = false;
                bool blackDone;
                switch (code.Code)
                {
                    case 12:
                        {
                            eolCount = 1;
                            CleanupRuns(source);
                            return true;
                        }
                    case 7:
                        {
                            AddRun(code.RunLength);
                            whiteDone = true;
                            break;
                        }
                    case 9:
                    case 11:
                        {
                            linePosition += code.RunLength;
                            pendingRunLength += code.RunLength;
                            break;
                        }
                    default:
                        {
                            CleanupRuns(source);
                            return true;
                        }
                }
                if ((whiteDone))
                {
                    if (linePosition >= width)
                    {
                        CleanupRuns(source);
                        return true;
                    }
                    do
                    {
                        if (!LookupRunCode(out code, 13, true))
                        {
                            CleanupRuns(source);
                            return false;
                        }
                        blackDone = false;
                        switch (code.Code)
                        {
                            case 12:
                                {
                                    eolCount = 1;
                                    CleanupRuns(source);
                                    return true;
                                }
                            case 8:
                                {
                                    AddRun(code.RunLength);
                                    blackDone = true;
                                    break;
                                }
                            case 10:
                            case 11:
                                {
                                    linePosition += code.RunLength;
                                    pendingRunLength += code.RunLength;
                                    break;
                                }
                            default:
                                {
                                    CleanupRuns(source);
                                    return true;
                                }
                        }
                    } while (!blackDone);
                    if (linePosition >= width)
                    {
                        CleanupRuns(source);
                        return true;
                    }
                    // A white run of zero followed by a black run of zero adds nothing, so the
                    // pair is removed. Two runs were just added, so nextRunIndex - 2 is not before
                    // lineRunsStart.
                    if (runs[nextRunIndex - 1] == 0 && (runs[nextRunIndex - 2] == 0))
                    {
                        nextRunIndex -= 2;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes one line against the reference line, starting from referencePosition, the first
        /// reference transition. Each loop reads a mode code with a 7-bit peek. The reference
        /// cursor moves through runs by referenceRunIndex while linePosition tracks how far the
        /// current line is decoded. Returns false only when the input runs out; every exit passes
        /// through CleanupRuns.
        /// </summary>
        private bool Expand2D(string source, int referencePosition)
        {
            TableEntry code;
            bool stop = false;

            while (linePosition < width && !stop)
            {
                if (!LookupModeCode(out code, 7))
                {
                    CleanupRunsAtEndOfData(source);
                    return false;
                }
                switch (code.Code)
                {
                    case 1:
                        {
                            // Code 1 moves linePosition to the end of the next reference run
                            // without closing a run. The skipped distance goes into
                            // pendingRunLength, and the reference cursor moves two runs on.
                            AdvanceReferencePosition(ref referencePosition);
                            referencePosition += runs[referenceRunIndex];
                            referenceRunIndex++;
                            pendingRunLength += referencePosition - linePosition;
                            linePosition = referencePosition;
                            referencePosition += runs[referenceRunIndex];
                            referenceRunIndex++;
                            break;
                        }
                    case 2:
                        {
                            // An odd number of runs so far means the next run is black, so code 2
                            // reads a black then a white run. Otherwise it reads white then black.
                            // Either way the line keeps alternating colours.
                            if ((nextRunIndex - lineRunsStart & 1) != 0)
                            {
                                bool blackDone;
                                do
                                {
                                    if (!LookupRunCode(out code, 13, true))
                                    {
                                        CleanupRunsAtEndOfData(source);
                                        return false;
                                    }
                                    blackDone = false;
                                    switch (code.Code)
                                    {
                                        case 8:
                                            {
                                                AddRun(code.RunLength);
                                                blackDone = true;
                                                break;
                                            }
                                        case 10:
                                        case 11:
                                            {
                                                linePosition += code.RunLength;
                                                pendingRunLength += code.RunLength;
                                                break;
                                            }
                                        default:
                                            stop = true;
                                            break;
                                    }
                                } while (!blackDone && !stop);

                                if (!stop)
                                {
                                    bool whiteDone;
                                    do
                                    {
                                        if (!LookupRunCode(out code, 12, false))
                                        {
                                            CleanupRunsAtEndOfData(source);
                                            return false;
                                        }
                                        whiteDone = false;
                                        switch (code.Code)
                                        {
                                            case 7:
                                                {
                                                    AddRun(code.RunLength);
                                                    whiteDone = true;
                                                    break;
                                                }
                                            case 9:
                                            case 11:
                                                {
                                                    linePosition += code.RunLength;
                                                    pendingRunLength += code.RunLength;
                                                    break;
                                                }
                                            default:
                                                stop = true;
                                                break;
                                        }
                                    } while (!whiteDone && !stop);
                                }
                            }
                            else
                            {
                                bool whiteDone;
                                do
                                {
                                    if (!LookupRunCode(out code, 12, false))
                                    {
                                        CleanupRunsAtEndOfData(source);
                                        return false;
                                    }
                                    whiteDone = false;
                                    switch (code.Code)
                                    {
                                        case 7:
                                            {
                                                AddRun(code.RunLength);
                                                whiteDone = true;
                                                break;
                                            }
                                        case 9:
                                        case 11:
                                            {
                                                linePosition += code.RunLength;
                                                pendingRunLength += code.RunLength;
                                                break;
                                            }
                                        default:
                                            stop = true;
                                            break;
                                    }
                                } while (!whiteDone && !stop);

                                if (!stop)
                                {
                                    bool blackDone;
                                    do
                                    {
                                        if (!LookupRunCode(out code, 13, true))
                                        {
                                            CleanupRunsAtEndOfData(source);
                                            return false;
                                        }
                                        blackDone = false;
                                        switch (code.Code)
                                        {
                                            case 8:
                                                {
                                                    AddRun(code.RunLength);
                                                    blackDone = true;
                                                    break;
                                                }
                                            case 10:
                                            case 11:
                                                {
                                                    linePosition += code.RunLength;
                                                    pendingRunLength += code.RunLength;
                                                    break;
                                                }
                                            default:
                                                stop = true;
                                                break;
                                        }
                                    } while (!blackDone && !stop);
                                }
                            }
                            if (!stop)
                            {
                                AdvanceReferencePosition(ref referencePosition);
                            }
                            break;
                        }
                    // Codes 3, 4 and 5 close a run that ends at the reference transition, plus or
                    // minus the entry's RunLength. With linePosition 20, reference position 35 and
                    // RunLength 2: code 4 adds 17, code 5 adds 13.
                    case 3:
                        {
                            AdvanceReferencePosition(ref referencePosition);
                            AddRun(referencePosition - linePosition);
                            referencePosition += runs[referenceRunIndex];
                            referenceRunIndex++;
                            break;
                        }
                    case 4:
                        {
                            AdvanceReferencePosition(ref referencePosition);
                            AddRun(referencePosition - linePosition + code.RunLength);
                            referencePosition += runs[referenceRunIndex];
                            referenceRunIndex++;
                            break;
                        }
                    case 5:
                        {
                            AdvanceReferencePosition(ref referencePosition);
                            AddRun(referencePosition - linePosition - code.RunLength);
                            // Code 5 can end the new run left of the current reference transition,
                            // so the cursor steps back one run before later moves walk forward
                            // again.
                            referenceRunIndex--;
                            referencePosition -= runs[referenceRunIndex];
                            break;
                        }
                    case 6:
                        {
                            // Code 6 closes the line with one run covering the rest of the width.
                            runs[nextRunIndex] = width - linePosition;
                            nextRunIndex++;
                            stop = true;
                            break;
                        }
                    case 12:
                        {
                            // Code 12 closes the line the same way. It consumes four more bits and
                            // sets eolCount, which marks that a line-end marker ended the line.
                            runs[nextRunIndex] = width - linePosition;
                            nextRunIndex++;
                            if (!EnsureBits8(4))
                            {
                                CleanupRunsAtEndOfData(source);
                                return false;
                            }
                            GetBits(4);
                            ClearBits(4);
                            eolCount = 1;
                            stop = true;
                            break;
                        }
                    default:
                        stop = true;
                        break;
                }
            }
            // When the loop ended because linePosition reached width with length still pending,
            // one more bit is checked. A zero bit is left unread and the pending length is left to
            // CleanupRuns. A one bit is consumed and the pending run is closed with AddRun(0).
            if (!stop && pendingRunLength != 0)
            {
                if (pendingRunLength + linePosition < width)
                {
                    if (!EnsureBits8(1))
                    {
                        CleanupRunsAtEndOfData(source);
                        return false;
                    }
                    if (GetBits(1) == 0)
                    {
                        stop = true;
                    }
                    if (!stop) ClearBits(1);
                }
                if (!stop)
                {
                    AddRun(0);
                }
            }
            CleanupRuns(source);
            return true;
        }

        /// <summary>
        /// Decodes rows with no line-end markers, each row coded against the previous row through
        /// Expand2D. A row that Expand2D ends with a line-end marker counts as a failure. In that
        /// case 13 more bits are consumed, the partial row is painted, and false is returned.
        /// </summary>
        private bool Fax4Decode(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                linePosition = 0;
                pendingRunLength = 0;
                lineRunsStart = currentRunsStart;
                nextRunIndex = currentRunsStart;
                referenceRunIndex = referenceRunsStart;
                int referencePosition = runs[referenceRunIndex];
                referenceRunIndex++;
                bool decoded = Expand2D("Fax4Decode", referencePosition);
                if (decoded && eolCount != 0)
                {
                    decoded = false;
                }
                if (decoded)
                {
                    FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                    // Same trailing zero run and region swap as in Fax3Decode2D, so each decoded
                    // row becomes the next row's reference.
                    AddRun(0);
                    Swap(ref currentRunsStart, ref referenceRunsStart);
                    offset += rowByteCount;
                    count -= rowByteCount;
                    decodedRowCount++;
                    continue;
                }
                EnsureBits16(13);
                ClearBits(13);
                FillRuns(buffer, offset, runs, lineRunsStart, nextRunIndex, width);
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// One decoded table entry: a code that the decode loops switch on, the number of bits it
        /// takes, and a run length.
        /// </summary>
        private struct TableEntry
        {
            internal byte Code;
            internal byte BitLength;
            internal int RunLength;
            internal TableEntry(byte code, byte bitLength, int runLength)
            {
                this.Code = code;
                this.BitLength = bitLength;
                this.RunLength = runLength;
            }
            /// <summary>
            /// Entries are stored as three consecutive ints, so entry 5 is read from elements 15,
            /// 16 and 17. The first two are cut to bytes.
            /// </summary>
            internal static TableEntry Lookup(int[] table, int index)
            {
                int position = index * 3;
                return new TableEntry((byte)table[position], (byte)table[position + 1], table[position + 2]);
            }
        }

        private enum PcitureDictionary : int
        {
            optionsMap,
            currentWrapper,
            namesMap,
            rootName
        }
    }
}
