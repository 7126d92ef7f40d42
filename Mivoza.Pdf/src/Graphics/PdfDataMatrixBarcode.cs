/*
 * Turns the barcode's data bytes into a DataMatrix symbol and draws it as filled rectangles.
 * Render, GetActualWidth and GetActualHeight all start the same way. SelectDataEncoding picks an
 * encoding, either from the DataEncoding property or by scanning the data. SelectDataScheme maps
 * that encoding to a scheme object that encodes the bytes, and SelectBarcodeParameterSet picks a
 * row of parameterSets that can hold the result. Render then pads the codewords, adds Reed-Solomon
 * error correction, asks DataMatrixModulePlacement for a module map, and paints the region borders
 * and data modules from it. Nothing is cached, so each of these calls encodes the data again.
 */
using System;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a DataMatrix (ECC 200) barcode glyph that can be drawn on a PDF page canvas.
    /// </summary>
    public class PdfDataMatrixBarcode : Pdf2DBarcode
    {
        /// <summary>
        /// Fixed value handed to ReedSolomonEncoder.ComputeErrorCorrection with field size 256 for every
        /// error-correction call in this class.
        /// </summary>
        private const int PrimitivePolynomial = 301;

        /// <summary>
        /// Requested symbol size. Auto lets SelectBarcodeParameterSet choose; any other value is
        /// cast to an index into parameterSets.
        /// </summary>
        private DataMatrixBarcodeSize barcodeSize;
        /// <summary>
        /// Requested encoding. Unknown makes SelectDataEncoding inspect the data instead of using
        /// this value.
        /// </summary>
        private DataMatrixEncoding dataEncoding;

        /// <summary>
        /// Initializes a new instance of the PdfDataMatrixBarcode class.
        /// </summary>
        public PdfDataMatrixBarcode()
        {
            // By default the smallest fitting size is chosen and the data is ASCII-encoded without
            // inspection.
            barcodeSize = DataMatrixBarcodeSize.Auto;
            dataEncoding = DataMatrixEncoding.ASCII;

            // Sets a quiet zone of one unit on all four sides.
            QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1;
        }

        #region Properties

        /// <summary>
        /// Gets or sets barcode size.
        /// </summary>
        public DataMatrixBarcodeSize BarcodeSize
        {
            get
            {
                return barcodeSize;
            }
            // The value is not checked here. An explicit size is only tested against the data when
            // the symbol is sized or drawn, and a size that is too small then yields a null
            // parameter set.
            set
            {
                barcodeSize = value;
            }
        }

        /// <summary>
        /// Gets or sets data encoding. If data encoding is unknown then it is determined automatically: digits are encoded using numeric encoding; data with more than three bytes above 127 with Base256 encoding; and everything else with ASCII encoding.
        /// </summary>
        public DataMatrixEncoding DataEncoding
        {
            get
            {
                return dataEncoding;
            }
            // Unknown defers the choice to SelectDataEncoding on every encoding pass; any other
            // value is used as given, without looking at the data.
            set
            {
                dataEncoding = value;
            }
        }
        #endregion

        #region Methods

        #region Static

        /// <summary>
        /// Parameter sets:
        /// Symbol Rows,
        /// Symbol Columns,
        /// Region Rows,
        /// Region Columns,
        /// Data Codewords,
        /// Error Correction Codewords,
        /// Interleaved Blocks,
        /// Data Codewords Per Block
        /// </summary>

        private static DataMatrixParameterSet[] parameterSets = new DataMatrixParameterSet[]{
            new DataMatrixParameterSet(10, 10, 1, 1, 3, 5, 1, 3),
            new DataMatrixParameterSet(12, 12, 1, 1, 5, 7, 1, 5),
            new DataMatrixParameterSet(14, 14, 1, 1, 8, 10, 1, 8),
            new DataMatrixParameterSet(16, 16, 1, 1, 12, 12, 1, 12),
            new DataMatrixParameterSet(18, 18, 1, 1, 18, 14, 1, 18),
            new DataMatrixParameterSet(20, 20, 1, 1, 22, 18, 1, 22),
            new DataMatrixParameterSet(22, 22, 1, 1, 30, 20, 1, 30),
            new DataMatrixParameterSet(24, 24, 1, 1, 36, 24, 1, 32),
            new DataMatrixParameterSet(26, 26, 1, 1, 44, 28, 1, 44),
            new DataMatrixParameterSet(32, 32, 2, 2, 62, 36, 1, 62),
            new DataMatrixParameterSet(36, 36, 2, 2, 86, 42, 1, 86),
            new DataMatrixParameterSet(40, 40, 2, 2, 114, 48, 1, 114),
            new DataMatrixParameterSet(44, 44, 2, 2, 144, 56, 1, 144),
            new DataMatrixParameterSet(48, 48, 2, 2, 174, 68, 1, 174),
            new DataMatrixParameterSet(52, 52, 2, 2, 204, 84, 2, 102),
            new DataMatrixParameterSet(64, 64, 4, 4, 280, 112, 2, 140),
            new DataMatrixParameterSet(72, 72, 4, 4, 368, 144, 4, 92),
            new DataMatrixParameterSet(80, 80, 4, 4, 456, 192, 4, 114),
            new DataMatrixParameterSet(88, 88, 4, 4, 576, 224, 4, 144),
            new DataMatrixParameterSet(96, 96, 4, 4, 696, 272, 4, 174),
            new DataMatrixParameterSet(104, 104, 4, 4, 816, 336, 6, 136),
            new DataMatrixParameterSet(120, 120, 6, 6, 1050, 408, 6, 175),
            new DataMatrixParameterSet(132, 132, 6, 6, 1304, 496, 8, 163),
            new DataMatrixParameterSet(144, 144, 6, 6, 1558, 620, 10, 156),
            new DataMatrixParameterSet(8, 18, 1, 1, 5, 7, 1, 5),
            new DataMatrixParameterSet(8, 32, 2, 1, 10, 11, 1, 10),
            new DataMatrixParameterSet(12, 26, 1, 1, 16, 14, 1, 16),
            new DataMatrixParameterSet(12, 36, 2, 1, 22, 18, 1, 22),
            new DataMatrixParameterSet(16, 36, 2, 1, 32, 24, 1, 32),
            new DataMatrixParameterSet(16, 48, 2, 1, 49, 28, 1, 49)
        };

        #endregion

        #region Instance

        /// <summary>
        /// Returns the actual barcode width.
        /// </summary>
        protected override double GetActualWidth()
        {
            // Stays 0 when the encoded data fits no parameter set, so an unencodable barcode
            // reports zero width instead of throwing; only Render throws in that case.
            double actualWidth = 0;
            byte[] encodedData = GetEncodedData();

            // Example: a 16-column set with xDimension 2 and one-module quiet zones gives 16*2 +
            // (1+1)*2 = 36.
            DataMatrixParameterSet parameterSet = SelectBarcodeParameterSet(encodedData);

            if (parameterSet != null)
            {
                // Columns modules plus the left and right quiet zones, all scaled by
                // xDimension.
                actualWidth = parameterSet.Columns * xDimension + (LeftQuietZone + RightQuietZone) * xDimension;
            }

            return actualWidth;
        }

        /// <summary>
        /// Returns the actual barcode height.
        /// </summary>
        protected override double GetActualHeight()
        {
            // As with the width, 0 means the data fits no set. Rows and columns differ only for
            // the rectangular sets.
            double actualHeight = 0;
            byte[] encodedData = GetEncodedData();

            DataMatrixParameterSet parameterSet = SelectBarcodeParameterSet(encodedData);

            if (parameterSet != null)
            {
                // Rows modules plus the top and bottom quiet zones, all scaled by
                // xDimension.
                actualHeight = parameterSet.Rows * xDimension + (TopQuietZone + BottomQuietZone) * xDimension;
            }

            return actualHeight;
        }

        /// <summary>
        /// Applies the 253-state randomizing algorithm to a pad codeword at the given position.
        /// </summary>
        public byte Randomize253State(int padCodeword, int position)
        {
            // The position is zero-based and is made 1-based here. Example: position 5 gives
            // (149*6) % 253 + 1 = 136, and 129 + 136 = 265 is above 254, so 265 - 254 = 11 is
            // returned.
            int pseudoRandom = ((149 * (position + 1)) % 253) + 1;
            int pad = padCodeword + pseudoRandom;
            // pseudoRandom lies in 1..253, so for a padCodeword between 0 and 254 a single wrap by
            // 254 keeps the result in 1..254.
            return (pad <= 254) ? (byte)pad : (byte)(pad - 254);
        }

        /// <summary>
        /// Automatically determines data encoding scheme
        /// </summary>
        private DataMatrixEncoding SelectDataEncoding()
        {
            // Starts as ASCII; only an explicit DataEncoding or the scan below changes it.
            DataMatrixEncoding resultDataEncoding = DataMatrixEncoding.ASCII;

            if (dataEncoding != DataMatrixEncoding.Unknown)
            {
                resultDataEncoding = dataEncoding;
            }
            else
            {
                // isNumeric stays true only if every byte is an ASCII digit. An empty array leaves
                // it true, so empty data is treated as numeric.
                bool isNumeric = true;
                bool encode256 = false;
                int unicodeCount = 0;
                byte[] data = GetData();

                for (int i = 0; i < data.Length; i++)
                {
                    if ((data[i] < '0') || (data[i] > '9'))
                    {
                        isNumeric = false;
                    }

                    // Bytes above 127 are counted, and the scan stops early at the fourth one.
                    // isNumeric is already false by then, because such a byte is not a digit.
                    if (data[i] > 127)
                    {
                        ++unicodeCount;

                        if (unicodeCount > 3)
                        {
                            encode256 = true;
                            break;
                        }
                    }
                }

                // Numeric and Base256 can never both hold, since any byte above 127 clears
                // isNumeric. Example: "12345" is Numeric, data with three high bytes stays ASCII,
                // and data with four becomes Base256.
                if (isNumeric)
                {
                    resultDataEncoding = DataMatrixEncoding.Numeric;
                }
                else if (encode256)
                {
                    resultDataEncoding = DataMatrixEncoding.Base256;
                }
                else
                {
                    resultDataEncoding = DataMatrixEncoding.ASCII;
                }
            }

            return resultDataEncoding;
        }

        /// <summary>
        /// Returns data encoding scheme that can be used to encode data with.
        /// </summary>
        private DataMatrixEncodingScheme SelectDataScheme(DataMatrixEncoding dataEncoding)
        {
            DataMatrixEncodingScheme resultDataScheme = null;

            // Every value other than Numeric and Base256, including Unknown, falls back to the
            // ASCII scheme.
            switch (dataEncoding)
            {
                case DataMatrixEncoding.Numeric:
                    resultDataScheme = new DataMatrixNumericScheme();
                    break;
                case DataMatrixEncoding.Base256:
                    resultDataScheme = new DataMatrixBase256Scheme();
                    break;
                default:
                    resultDataScheme = new DataMatrixAsciiScheme();
                    break;
            }

            return resultDataScheme;
        }

        /// <summary>
        /// Returns encoded data
        /// </summary>
        private byte[] GetEncodedData()
        {
            // This local shadows the field of the same name. It holds the resolved encoding, which
            // is never Unknown.
            DataMatrixEncoding dataEncoding = SelectDataEncoding();
            DataMatrixEncodingScheme dataScheme = SelectDataScheme(dataEncoding);

            // The scheme's output is the list of data codewords, and its length decides the symbol
            // size.
            byte[] encodedData = dataScheme.Encode(GetData());

            return encodedData;
        }

        /// <summary>
        /// Returns barcode parameter set that can be used to encode data with.
        /// </summary>
        private DataMatrixParameterSet SelectBarcodeParameterSet(byte[] data)
        {
            DataMatrixParameterSet selectedParameterSet = null;

            // An explicit size uses the enum's numeric value as an index into parameterSets, so
            // the enum values must line up with the table rows.
            if (barcodeSize != DataMatrixBarcodeSize.Auto)
            {
                selectedParameterSet = parameterSets[(int)barcodeSize];

                // A size too small for the data gives null, which callers treat as unencodable;
                // there is no fallback to a larger size.
                if (data.Length > selectedParameterSet.DataCodewords)
                {
                    selectedParameterSet = null;
                }
            }
            else
            {
                // Square sets come first in the table, and the largest, 144x144, holds 1558
                // codewords, more than any rectangular set. Auto therefore only ever picks square
                // symbols. Example: 9 codewords skip 10x10 (3), 12x12 (5) and 14x14 (8) and select
                // 16x16 (12); more than 1558 leaves null.
                for (int i = 0; i < parameterSets.Length; i++)
                {
                    // Picks the first set whose DataCodewords can hold the encoded length.
                    if (data.Length <= parameterSets[i].DataCodewords)
                    {
                        selectedParameterSet = parameterSets[i];
                        break;
                    }
                }
            }

            return selectedParameterSet;
        }

        /// <summary>
        /// Complete data with pad codewords.
        /// </summary>
        private byte[] AddPadCodewords(byte[] data, DataMatrixParameterSet parameterSet)
        {
            byte[] completedData = data;

            // Data that already fills DataCodewords is returned unchanged, as the same array.
            if (data.Length < parameterSet.DataCodewords)
            {
                completedData = new byte[parameterSet.DataCodewords];

                Array.Copy(data, 0, completedData, 0, data.Length);

                // The first pad codeword is 129 unchanged; later ones are scrambled with their
                // zero-based index. Example: 3 data codewords in a 5-codeword set become d0 d1 d2
                // 129 115, because Randomize253State(129, 4) = 129 + 240 - 254.
                for (int i = data.Length; i < completedData.Length; i++)
                {
                    if (i == data.Length)
                    {
                        completedData[i] = 129;
                    }
                    else
                    {
                        completedData[i] = Randomize253State(129, i);
                    }
                }
            }

            return completedData;
        }

        /// <summary>
        /// Calculate error correction codewords, generate interleaved data and returning it.
        /// </summary>
        private byte[] AddErrorCorrection(byte[] data, DataMatrixParameterSet parameterSet)
        {
            byte[] resultData = null;

            // Padding comes first, so the error correction below always covers a full
            // DataCodewords run.
            byte[] completedData = AddPadCodewords(data, parameterSet);

            // DataBlockSize is used as the number of interleaved blocks. A single block is encoded
            // in one call.
            if (parameterSet.DataBlockSize == 1)
            {
                byte[] errorCorrectionCodewords = ReedSolomonEncoder.ComputeErrorCorrection(completedData, parameterSet.ErrorCodewords, 256, PrimitivePolynomial);

                resultData = new byte[completedData.Length + errorCorrectionCodewords.Length - 1];

                Array.Copy(completedData, 0, resultData, 0, completedData.Length);
                Array.Copy(errorCorrectionCodewords, 0, resultData, completedData.Length, errorCorrectionCodewords.Length - 1);
            }
            else
            {
                // Only the 144x144 set gets the special handling below.
                bool hrFlags = (parameterSet.Rows == 144) && (parameterSet.Columns == 144);

                byte[][] blocks = new byte[parameterSet.DataBlockSize][];
                byte[][] blockEccs = new byte[parameterSet.DataBlockSize][];

                // ErrorBlockSize is used as the length of each data block.
                int blockCount = parameterSet.ErrorBlockSize;
                // Error-correction codewords per block. ErrorCodewords is assumed to divide evenly
                // by the block count.
                int blockSize = parameterSet.ErrorCodewords / parameterSet.DataBlockSize;

                for (int i = 0; i < parameterSet.DataBlockSize; i++)
                {
                    blocks[i] = new byte[blockCount];
                }

                for (int i = 0; i < blockCount; i++)
                {
                    for (int j = 0; j < parameterSet.DataBlockSize; j++)
                    {
                        // Data is dealt round-robin: codeword k goes to block k % DataBlockSize at
                        // position k / DataBlockSize. With 2 blocks, codewords 0, 2, 4 fill block
                        // 0 and codewords 1, 3, 5 fill block 1. Slots past the end of the data
                        // stay zero.
                        int index2 = (i * parameterSet.DataBlockSize) + j;
                        if (index2 < completedData.Length)
                        {
                            blocks[j][i] = completedData[index2];
                        }
                    }
                }

                for (int i = 0; i < parameterSet.DataBlockSize; i++)
                {
                    int dataLength = blocks[i].Length;
                    // In the 144x144 symbol, the last two blocks pass one fewer data codeword to
                    // the encoder.
                    if (hrFlags && (i >= (parameterSet.DataBlockSize - 2)))
                    {
                        dataLength--;
                    }
                    // Each call asks for blockSize error-correction codewords for this block and
                    // passes dataLength along with the block.
                    blockEccs[i] = ReedSolomonEncoder.ComputeErrorCorrection(blocks[i], dataLength, blockSize, 256, PrimitivePolynomial);
                }

                byte[] errorCorrectionCodewords = new byte[parameterSet.ErrorCodewords];

                for (int i = 0; i < blockSize; i++)
                {
                    for (int j = 0; j < parameterSet.DataBlockSize; j++)
                    {
                        // Error codewords are interleaved the same way as the data: codeword i of
                        // block j lands at i * DataBlockSize + j, so with 2 blocks the output
                        // alternates between block 0 and block 1.
                        int index = (i * parameterSet.DataBlockSize) + j;
                        errorCorrectionCodewords[index] = blockEccs[j][i];
                    }
                }

                // The final stream is all padded data codewords followed by all interleaved error
                // codewords.
                resultData = new byte[completedData.Length + errorCorrectionCodewords.Length];

                Array.Copy(completedData, 0, resultData, 0, completedData.Length);
                Array.Copy(errorCorrectionCodewords, 0, resultData, completedData.Length, errorCorrectionCodewords.Length);
            }

            return resultData;
        }

        /// <summary>
        /// Renders barcode glyph on a PDF page canvas.
        /// </summary>
        protected internal override void Render()
        {
            // Encoding and size selection repeat what the sizing methods did, so drawing matches
            // the reported size as long as data and settings do not change between the calls.
            byte[] encodedData = GetEncodedData();

            DataMatrixParameterSet parameterSet = SelectBarcodeParameterSet(encodedData);

            // Drawing throws here, whereas the sizing methods return 0 when no set fits.
            if (parameterSet == null)
            {
                throw new PdfBarcodeException("The data can not be encoded as a DataMatrix barcode.");
            }

            byte[] codewords = AddErrorCorrection(encodedData, parameterSet);

            DataMatrixModulePlacement convertor = new DataMatrixModulePlacement();

            // The map has MappingRows * MappingColumns entries in row order. As read below, 0 is a
            // light module, 1 is a dark one, and any other value is codeword number * 10 + bit
            // number.
            int[] interiorMapping = convertor.PlaceModules(parameterSet.MappingRows, parameterSet.MappingColumns);

            convertor = null;

            double actualHorizontalDocumentScale = xDimension;
            double actualVerticalDocumentScale = xDimension;

            double actualLeft = left;
            double actualTop = base.top;

            // The background fills the whole Width by Height box, quiet zones included, before
            // anything dark is drawn on top of it.
            if (base.backgroundColor != null)
            {
                base.drawer.FillRectangle(actualLeft, actualTop, base.Width, base.Height, base.backgroundColor);
            }

            // From here on, actualLeft and actualTop mark the top-left corner of the first region,
            // inside the quiet zones.
            actualLeft += this.LeftQuietZone * this.xDimension;
            actualTop += this.TopQuietZone * this.xDimension;

            // Each region spans RegionColumns by RegionRows data modules plus two border modules
            // in each direction.
            double regionWidth = (parameterSet.RegionColumns + 2) * actualHorizontalDocumentScale;
            double regionHeight = (parameterSet.RegionRows + 2) * actualVerticalDocumentScale;


            for (int r = 0; r < parameterSet.VerticalRegions; r++)
            {
                for (int c = 0; c < parameterSet.HorizontalRegions; c++)
                {
                    // These two calls draw the solid left column and the solid bottom row of each
                    // region's border.
                    base.drawer.FillRectangle(actualLeft + (c * regionWidth), actualTop + (r * regionHeight), actualHorizontalDocumentScale, regionHeight, this.barColor);
                    base.drawer.FillRectangle(actualLeft + (c * regionWidth), actualTop + (r * regionHeight) + regionHeight - actualVerticalDocumentScale, regionWidth, actualVerticalDocumentScale, this.barColor);

                    // Odd values of i fill the top-edge modules at offsets 2, 4, 6 and so on from
                    // the region's left edge, which gives the alternating pattern.
                    for (int i = 0; i < parameterSet.RegionColumns; i++)
                    {
                        if (i % 2 == 1)
                        {
                            base.drawer.FillRectangle(actualLeft + (c * regionWidth) + actualHorizontalDocumentScale + (i * actualHorizontalDocumentScale), actualTop + (r * regionHeight), actualHorizontalDocumentScale, actualVerticalDocumentScale, this.barColor);
                        }
                    }

                    // Odd values of i fill the right-edge modules at rows 1, 3, 5 and so on from
                    // the region's top.
                    for (int i = 0; i < parameterSet.RegionRows; i++)
                    {
                        if (i % 2 == 1)
                        {
                            base.drawer.FillRectangle(actualLeft + (c * regionWidth) + regionWidth - actualHorizontalDocumentScale, actualTop + (r * regionHeight) + (i * actualVerticalDocumentScale), actualHorizontalDocumentScale, actualVerticalDocumentScale, this.barColor);
                        }
                    }
                }
            }

            // Data modules start one module inside the quiet zones, past the first region's solid
            // left column and top border row.
            actualLeft = left + (this.LeftQuietZone * this.xDimension) + actualHorizontalDocumentScale;
            actualTop = base.top + (this.TopQuietZone * this.xDimension) + actualVerticalDocumentScale;

            for (int r = 0; r < parameterSet.MappingRows; r++)
            {
                for (int c = 0; c < parameterSet.MappingColumns; c++)
                {
                    int index = interiorMapping[(r * parameterSet.MappingColumns) + c];

                    if (index != 0)
                    {
                        double modLeft = actualLeft + (c * actualHorizontalDocumentScale);
                        double modTop = actualTop + (r * actualVerticalDocumentScale);

                        // Each region boundary crossed adds two border modules. Example: with
                        // RegionColumns 14, mapping column 14 gives c / 14 = 1 and moves right by
                        // 2 modules, past one region's right edge and the next region's left
                        // column.
                        modLeft += ((double)(c / parameterSet.RegionColumns) * 2.0 * actualHorizontalDocumentScale);
                        modTop += ((double)(r / parameterSet.RegionRows) * 2.0 * actualVerticalDocumentScale);

                        if (index == 1)
                        {
                            base.drawer.FillRectangle(modLeft, modTop, actualHorizontalDocumentScale, actualVerticalDocumentScale, this.barColor);
                        }
                        else
                        {
                            // For a data-bit entry, the tens give a 1-based codeword number and
                            // the ones give a bit number, where 1 is the most significant bit.
                            // Example: 53 reads codeword 4 and shifts it right by 5, which tests
                            // its third-highest bit.
                            int codewordIndex = (index / 10) - 1;
                            int bitIndex = index % 10;

                            byte b = codewords[codewordIndex];

                            b >>= (8 - bitIndex);

                            if ((b & 1) == 1)
                            {
                                base.drawer.FillRectangle(modLeft, modTop, actualHorizontalDocumentScale, actualVerticalDocumentScale, this.barColor);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
