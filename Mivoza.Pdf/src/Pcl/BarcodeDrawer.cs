/*
 * Draws barcode parts onto a PdfGraphics surface and prepares Data Matrix symbols. Encoders turn
 * input bytes into codewords in ASCII, numeric and Base 256 modes, a placer maps each codeword's
 * eight bits onto the module grid, and a parameter set records one symbol size's dimensions and
 * codeword counts. The encoders share a virtual Encode that returns a new codeword array, or null
 * for null input. BarcodeDrawer needs Graphics set before drawing, and DataMatrixModulePlacement
 * keeps its grid in fields that each PlaceModules call rebuilds.
 */
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Pcl
{
    // drawing
    internal class BarcodeDrawer
    {
        /// <summary>
        /// Every draw method uses this without a null check, so Graphics must be assigned before
        /// DrawLine, DrawText or a non-zero-width FillRectangle.
        /// </summary>
        private PdfGraphics graphics;

        internal BarcodeDrawer()
        {
        }

        internal PdfGraphics Graphics
        {
            get
            {
                return this.graphics;
            }
            set
            {
                this.graphics = value;
            }
        }

        /// <summary>
        /// Each call builds a new pen of width 0.3 in the given colour, so every line drawn here
        /// has the same thickness.
        /// </summary>
        internal void DrawLine(double x1, double y1, double x2, double y2, PdfColor color)
        {
            PdfPen p = new PdfPen(color, 0.3f);
            this.graphics.DrawLine(p, x1, y1, x2, y2);
        }

        /// <summary>
        /// Fills through DrawRectangle with a null pen and a brush. Only an exact zero width
        /// returns early; a zero height or a negative width still reaches DrawRectangle.
        /// </summary>
        internal void FillRectangle(double x, double y, double w, double h, PdfColor color)
        {
            // A zero-width cell is skipped so no empty rectangle is emitted.
            if (w == 0)
            {
                return;
            }
            PdfBrush b = new PdfBrush(color);
            this.graphics.DrawRectangle(null, b, x, y, w, h, 0);
        }

        internal void DrawText(string text, PdfFont font, double x, double y, double w, double h, double textWidth, PdfStringVerticalAlign stringValign, PdfColor textColor, PdfColor backColor)
        {
            this.DrawText(text, font, x, y, w, h, textWidth, PdfStringHorizontalAlign.Center, stringValign, textColor, backColor);
        }

        /// <summary>
        /// textWidth comes from the caller and sizes only the background box, while DrawString
        /// places the text from the anchor in layoutOptions. The box is drawn before the string, so
        /// the text lands on top of it.
        /// </summary>
        internal void DrawText(string text, PdfFont font, double x, double y, double w, double h, double textWidth, PdfStringHorizontalAlign stringHalign, PdfStringVerticalAlign stringValign, PdfColor textColor, PdfColor backColor)
        {
            PdfBrush textBrush = new PdfBrush(textColor);
            PdfBrush backBrush = null;
            // A null background colour leaves the back brush null, so the caption box is drawn
            // without fill.
            if (backColor != null)
            {
                backBrush = new PdfBrush(backColor);
            }

            // The font size sets both the height of the background box and the lift given to a
            // bottom caption.
            double fontSize = font.Size;

            PdfStringAppearanceOptions stringOptions = new PdfStringAppearanceOptions(font, null, textBrush);
            PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
            layoutOptions.HorizontalAlign = stringHalign;
            layoutOptions.VerticalAlign = stringValign;

            // The anchor X follows the horizontal alignment: for x = 10 and w = 40, a centred
            // caption anchors at 30, a right-aligned one at 50, and left or any other value at 10.
            switch (stringHalign)
            {
                case PdfStringHorizontalAlign.Center:
                    layoutOptions.X = x + w / 2;
                    break;
                case PdfStringHorizontalAlign.Right:
                    layoutOptions.X = x + w;
                    break;
                case PdfStringHorizontalAlign.Left:
                default:
                    layoutOptions.X = x;
                    break;
            }

            // The background box is centred on the cell using the measured textWidth and is
            // fontSize high, placed at the top or bottom edge.
            if (stringValign == PdfStringVerticalAlign.Top)
            {
                // Box centring ignores the horizontal alignment. With x = 10, w = 40 and textWidth
                // = 20, the box spans x 20 to 40 starting at y.
                this.graphics.DrawRectangle(null, backBrush, x + w / 2 - textWidth / 2, y, textWidth, fontSize, 0);
                layoutOptions.Y = y;
            }

            if (stringValign == PdfStringVerticalAlign.Bottom)
            {
                // With y = 0, h = 50 and fontSize = 10, the box covers 40 to 50 and the text is
                // anchored at 49.
                this.graphics.DrawRectangle(null, backBrush, x + w / 2 - textWidth / 2, y + h - fontSize, textWidth, fontSize, 0);
                // The small offset lifts the bottom caption a tenth of the font size off the cell
                // edge.
                layoutOptions.Y = y + h - fontSize * 0.1;
            }

            // For a vertical alignment other than Top or Bottom, no box is drawn and
            // layoutOptions.Y is never assigned.
            this.graphics.DrawString(text, stringOptions, layoutOptions);
        }
    }

    /// <summary>
    /// Base for the codeword encoders. Its own Encode returns null for any input, so only the
    /// subclasses produce codewords.
    /// </summary>
    internal class DataMatrixEncodingScheme
    {
        public DataMatrixEncodingScheme()
        {
        }

        internal virtual byte[] Encode(byte[] input)
        {
            return null;
        }
    }

    internal class DataMatrixAsciiScheme : DataMatrixEncodingScheme
    {
        internal DataMatrixAsciiScheme()
        {
        }

        /// <summary>
        /// Output length depends on content, because digit pairs shrink to one codeword and high
        /// bytes grow to two. For example, "123" gives 142 for the pair 12 and then 52 for the lone
        /// 3.
        /// </summary>
        internal override byte[] Encode(byte[] input)
        {
            if (input == null)
            {
                return null;
            }

            System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
            for (int i = 0; i < input.Length; i++)
            {
                // ASCII mode: two adjacent digits pack into one codeword 130 + value, so "42"
                // becomes 172; other values below 127 are stored plus one.
                if (input[i] < 127)
                {
                    bool digitPairSet = false;

                    // A pair needs a following byte, so a digit in the last position always falls
                    // through to the plus-one form.
                    if ((input[i] >= 48 && input[i] <= 57) && i + 1 < input.Length)
                    {
                        if ((input[i + 1] >= 48 && input[i + 1] <= 57))
                        {
                            byte b = (byte)(130 + (input[i] - 48) * 10 + (input[i + 1] - 48));
                            outputStream.WriteByte(b);
                            // Skips the second digit, which the pair codeword already holds.
                            i++;

                            digitPairSet = true;
                        }
                    }

                    if (!digitPairSet)
                    {
                        outputStream.WriteByte((byte)(input[i] + 1));
                    }
                }
                else
                {
                    // Values of 128 and above are written as the 235 shift codeword followed by
                    // the value minus 127.
                    outputStream.WriteByte(235);
                    // For example, 200 is written as 235 then 73.
                    outputStream.WriteByte((byte)(input[i] - 128 + 1));
                }
            }

            return outputStream.ToArray();
        }
    }

    internal class DataMatrixBase256Scheme : DataMatrixEncodingScheme
    {
        internal DataMatrixBase256Scheme()
        {
        }

        /// <summary>
        /// Encode calls this from position 1 onward, so the first length byte gets the addend (149
        /// * 2 % 255) + 1 = 44, and a length of 5 is stored as 49. Both inputs are at most 255, so
        /// the wrapped sum always fits a byte.
        /// </summary>
        private byte Randomize(int data, int index)
        {
            // The pseudo-random addend depends only on position, so index 0 gives 150; sums over
            // 255 wrap by subtracting 256.
            int random = ((149 * (index + 1)) % 255) + 1;
            int temp = data + random;
            if (temp <= 255)
            {
                return (byte)temp;
            }

            return (byte)(temp - 256);
        }

        /// <summary>
        /// Output is the 231 latch, then one or two length bytes, then the data. Every byte except
        /// the latch is randomized. Empty input still yields two bytes: 231, and 44 for the
        /// randomized zero length.
        /// </summary>
        internal override byte[] Encode(byte[] input)
        {
            if (input == null)
            {
                return null;
            }

            int codeLevel = 1;
            // Lengths up to 249 fit one length byte; longer input uses two, e.g. 600 gives 251 and
            // 100.
            if (input.Length > 249)
            {
                codeLevel++;
            }

            // The size is the latch, plus codeLevel length bytes, plus the data, so 600 input
            // bytes give 603.
            byte[] encodedData = new byte[1 + codeLevel + input.Length];

            encodedData[0] = 231;
            if (input.Length <= 249)
            {
                encodedData[1] = (byte)input.Length;
            }
            else
            {
                encodedData[1] = (byte)((input.Length / 250) + 249);
                encodedData[2] = (byte)(input.Length % 250);
            }

            // The data is placed behind the length bytes before randomizing, so one pass covers
            // both.
            System.Array.Copy(input, 0, encodedData, 1 + codeLevel, input.Length);

            // Randomizing starts after the 231 latch codeword and covers the length bytes and the
            // data, each with its own position.
            for (int i = 1; i < encodedData.Length; i++)
            {
                encodedData[i] = this.Randomize(encodedData[i], i);
            }

            return encodedData;
        }
    }

    // module placement
    internal class DataMatrixModulePlacement
    {
        /// <summary>
        /// Grid size and cells are shared by PlaceModule and every Place helper. PlaceModules
        /// resets all three, so the helpers only work inside that call, and one instance cannot run
        /// two placements at once.
        /// </summary>
        private int numRows;
        private int numColumns;
        /// <summary>
        /// Row-major cells, where 0 marks a free module the walk may still fill. Codeword values
        /// start at 11, so the 1 written by the final corner fill never clashes with a codeword
        /// bit.
        /// </summary>
        private int[] modules;

        internal DataMatrixModulePlacement()
        {
        }

        /// <summary>
        /// Negative coordinates wrap to the opposite edge with a shift that depends on the grid
        /// size mod 8; the stored value is symbol * 10 + bit number.
        /// </summary>
        private void PlaceModule(int row, int col, int symbol, int module)
        {
            // handle negative co-ordinates
            if (row < 0)
            {
                row += this.numRows;
                // With numRows = 10, the shift is 4 - (14 % 8) = -2, so position (-1, 3) lands at
                // (9, 1).
                col = col + 4 - ((this.numRows + 4) % 8);
            }

            if (col < 0)
            {
                col += this.numColumns;
                row = row + 4 - ((this.numColumns + 4) % 8);
            }

            this.modules[row * this.numColumns + col] = (10 * symbol) + module;
        }

        /// <summary>
        /// Places the eight bits of one codeword in the standard shape whose lower-right module is
        /// at row, col.
        /// </summary>
        private void PlaceUtah(int row, int col, int symbol)
        {
            // The shape puts two bits in row - 2 ending at col - 1, and three each in row - 1 and
            // row ending at col. Positions off the top or left edge are negative and get wrapped
            // by PlaceModule.
            this.PlaceModule(row - 2, col - 2, symbol, 1);
            this.PlaceModule(row - 2, col - 1, symbol, 2);
            this.PlaceModule(row - 1, col - 2, symbol, 3);
            this.PlaceModule(row - 1, col - 1, symbol, 4);
            this.PlaceModule(row - 1, col, symbol, 5);
            this.PlaceModule(row, col - 2, symbol, 6);
            this.PlaceModule(row, col - 1, symbol, 7);
            this.PlaceModule(row, col, symbol, 8);
        }

        /// <summary>
        /// Used when the walk reaches row numRows at column 0. It puts three bits along the bottom
        /// row's left end and five around the top-right corner.
        /// </summary>
        private void PlaceCorner1(int symbol)
        {
            this.PlaceModule(this.numRows - 1, 0, symbol, 1);
            this.PlaceModule(this.numRows - 1, 1, symbol, 2);
            this.PlaceModule(this.numRows - 1, 2, symbol, 3);
            this.PlaceModule(0, this.numColumns - 2, symbol, 4);
            this.PlaceModule(0, this.numColumns - 1, symbol, 5);
            this.PlaceModule(1, this.numColumns - 1, symbol, 6);
            this.PlaceModule(2, this.numColumns - 1, symbol, 7);
            this.PlaceModule(3, this.numColumns - 1, symbol, 8);
        }

        /// <summary>
        /// Used at row numRows - 2, column 0 when numColumns is not a multiple of 4. It puts three
        /// bits at the left column's bottom, four along the top row's right end and one below them.
        /// </summary>
        private void PlaceCorner2(int symbol)
        {
            this.PlaceModule(this.numRows - 3, 0, symbol, 1);
            this.PlaceModule(this.numRows - 2, 0, symbol, 2);
            this.PlaceModule(this.numRows - 1, 0, symbol, 3);
            this.PlaceModule(0, this.numColumns - 4, symbol, 4);
            this.PlaceModule(0, this.numColumns - 3, symbol, 5);
            this.PlaceModule(0, this.numColumns - 2, symbol, 6);
            this.PlaceModule(0, this.numColumns - 1, symbol, 7);
            this.PlaceModule(1, this.numColumns - 1, symbol, 8);
        }

        /// <summary>
        /// Used at row numRows - 2, column 0 when numColumns % 8 is 4. It has the same left-column
        /// bits as PlaceCorner2, but two bits in the top row and three down the last column.
        /// </summary>
        private void PlaceCorner3(int symbol)
        {
            this.PlaceModule(this.numRows - 3, 0, symbol, 1);
            this.PlaceModule(this.numRows - 2, 0, symbol, 2);
            this.PlaceModule(this.numRows - 1, 0, symbol, 3);
            this.PlaceModule(0, this.numColumns - 2, symbol, 4);
            this.PlaceModule(0, this.numColumns - 1, symbol, 5);
            this.PlaceModule(1, this.numColumns - 1, symbol, 6);
            this.PlaceModule(2, this.numColumns - 1, symbol, 7);
            this.PlaceModule(3, this.numColumns - 1, symbol, 8);
        }

        /// <summary>
        /// Used at row numRows + 4, column 2 when numColumns is a multiple of 8. It uses both
        /// bottom corners and a two-by-three block at the top right.
        /// </summary>
        private void PlaceCorner4(int symbol)
        {
            this.PlaceModule(this.numRows - 1, 0, symbol, 1);
            this.PlaceModule(this.numRows - 1, this.numColumns - 1, symbol, 2);
            this.PlaceModule(0, this.numColumns - 3, symbol, 3);
            this.PlaceModule(0, this.numColumns - 2, symbol, 4);
            this.PlaceModule(0, this.numColumns - 1, symbol, 5);
            this.PlaceModule(1, this.numColumns - 3, symbol, 6);
            this.PlaceModule(1, this.numColumns - 2, symbol, 7);
            this.PlaceModule(1, this.numColumns - 1, symbol, 8);
        }

        /// <summary>
        /// Returns the instance's own array, which the next call replaces. Rows and columns must be
        /// positive, or the index arithmetic leaves the array.
        /// </summary>
        internal int[] PlaceModules(int numRows, int numColumns)
        {
            this.numRows = numRows;
            this.numColumns = numColumns;
            this.modules = new int[numRows * numColumns];

            int row = 0;
            int col = 0;
            for (row = 0; row < numRows; row++)
            {
                for (col = 0; col < numColumns; col++)
                {
                    this.modules[(row * numColumns) + col] = 0;
                }
            }

            // Codewords are numbered from 1 in placement order, so codeword n owns the values n *
            // 10 + 1 to n * 10 + 8.
            int symbol = 1;

            // starting position
            row = 4;
            col = 0;

            // Codewords are laid out along alternating diagonals starting at row 4, column 0, with
            // four corner patterns inserted when the walk reaches their trigger positions.
            do
            {
                // check for special placement cases 
                if (row == numRows && col == 0)
                {
                    this.PlaceCorner1(symbol++);
                }

                // The corner used depends on numColumns: 10 columns trigger PlaceCorner2 (10 % 4 =
                // 2), 12 trigger PlaceCorner3 (12 % 8 = 4), and 16 trigger PlaceCorner4 (16 % 8 =
                // 0).
                if (row == numRows - 2 && col == 0 && numColumns % 4 != 0)
                {
                    this.PlaceCorner2(symbol++);
                }

                if (row == numRows - 2 && col == 0 && numColumns % 8 == 4)
                {
                    this.PlaceCorner3(symbol++);
                }

                if (row == numRows + 4 && col == 2 && numColumns % 8 == 0)
                {
                    this.PlaceCorner4(symbol++);
                }

                // move diagonally upwards right
                do
                {
                    // place only inside the matrix and where the module is not used yet
                    if (row < numRows && col >= 0 && this.modules[row * numColumns + col] == 0)
                    {
                        this.PlaceUtah(row, col, symbol++);
                    }

                    // Each step moves two rows up and two columns right, and the loop ends once
                    // the position leaves the top or right edge.
                    row -= 2;
                    col += 2;
                }
                while (row >= 0 && col < numColumns);

                // From just past the edge, one row down and three columns right starts the next,
                // downward diagonal.
                row += 1;
                col += 3;

                // move diagonally downwards left
                do
                {
                    // place only inside the matrix and where the module is not used yet
                    if (row >= 0 && col < numColumns && this.modules[row * numColumns + col] == 0)
                    {
                        this.PlaceUtah(row, col, symbol++);
                    }

                    row += 2;
                    col -= 2;
                }
                while (row < numRows && col >= 0);

                // Three rows down and one column right starts the next upward diagonal. The outer
                // loop stops only once both row and column are past the grid.
                row += 3;
                col += 1;
            }
            while (row < numRows || col < numColumns);

            // When the lower-right corner stays unfilled, two fixed modules are set to 1 to
            // complete the pattern.
            if (this.modules[numRows * numColumns - 1] == 0)
            {
                this.modules[numRows * numColumns - 1] = 1;
                // The second fixed module sits at row numRows - 2, column numColumns - 2,
                // diagonally up and left of the corner.
                this.modules[numRows * numColumns - numColumns - 2] = 1;
            }

            return this.modules;
        }
    }

    internal class DataMatrixNumericScheme : DataMatrixEncodingScheme
    {
        internal DataMatrixNumericScheme()
        {
        }

        internal override byte[] Encode(byte[] input)
        {
            if (input == null)
            {
                return null;
            }

            byte[] data = input;

            // if odd add 0 at the beginning
            if ((data.Length % 2) == 1)
            {
                data = new byte[input.Length + 1];
                data[0] = 48;
                System.Array.Copy(input, 0, data, 1, input.Length);
            }

            byte[] encodedData = new byte[data.Length / 2];
            for (int i = 0; i < encodedData.Length; i++)
            {
                if (data[2 * i] < 48 || data[2 * i] > 57)
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + 2 * i);
                }

                if (data[2 * i + 1] < 48 || data[2 * i + 1] > 57)
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i + 1));
                }

                encodedData[i] = (byte)(((data[2 * i] - 48) * 10) + (data[2 * i + 1] - 48) + 130);
            }
            return encodedData;
        }
    }

    /// <summary>
    /// Fixed description of one symbol size: total rows and columns, the number of data regions
    /// across and down, and total and per-block codeword counts. Region and mapping sizes are
    /// computed on each read.
    /// </summary>
    internal class DataMatrixParameterSet
    {
        private int rows;
        private int columns;
        private int horizontalRegions;
        private int verticalRegions;
        private int dataCodewords;
        private int errorCodewords;
        private int dataBlockSize;
        private int errorBlockSize;

        internal DataMatrixParameterSet(int rows, int columns, int horizontalRegions, int verticalRegions, int dataCodewords, int errorCodewords, int dataBlockSize, int errorBlockSize)
        {
            this.rows = rows;
            this.columns = columns;
            this.horizontalRegions = horizontalRegions;
            this.verticalRegions = verticalRegions;
            this.dataCodewords = dataCodewords;
            this.errorCodewords = errorCodewords;
            this.dataBlockSize = dataBlockSize;
            this.errorBlockSize = errorBlockSize;
        }

        internal int Rows
        {
            get { return this.rows; }
        }

        internal int Columns
        {
            get { return this.columns; }
        }

        /// <summary>
        /// For 32 rows in 2 vertical regions this gives (32 - 4) / 2 = 14, and MappingRows is then
        /// 28. A region count of 0 throws DivideByZeroException.
        /// </summary>
        internal int RegionRows
        {
            // Region height is the row count minus two border modules per region, divided by the
            // number of regions.
            get { return (this.rows - 2 * this.verticalRegions) / this.verticalRegions; }
        }

        internal int RegionColumns
        {
            get { return (this.columns - 2 * this.horizontalRegions) / this.horizontalRegions; }
        }

        internal int HorizontalRegions
        {
            get { return this.horizontalRegions; }
        }

        internal int VerticalRegions
        {
            get { return this.verticalRegions; }
        }

        internal int MappingRows
        {
            get { return this.RegionRows * this.verticalRegions; }
        }

        internal int MappingColumns
        {
            get { return this.RegionColumns * this.horizontalRegions; }
        }

        internal int DataCodewords
        {
            get { return this.dataCodewords; }
        }

        internal int ErrorCodewords
        {
            get { return this.errorCodewords; }
        }

        internal int DataBlockSize
        {
            get { return this.dataBlockSize; }
        }

        internal int ErrorBlockSize
        {
            get { return this.errorBlockSize; }
        }
    }
}
