using System;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an abstract barcode. Base class for other barcodes.
    /// </summary>
    public abstract class PdfBarcode
    {
        internal BarcodeDrawer drawer;

        /// <summary>
        /// Initializes a new instance of the PdfBarcode class.
        /// </summary>
        public PdfBarcode()
        {
            // Defaults are a white background with black bars and text.
            this.backgroundColor = new PdfRgbColor(255, 255, 255);
            this.barColor = new PdfRgbColor(0, 0, 0);
            this.textColor = new PdfRgbColor(0, 0, 0);
            this.drawer = new BarcodeDrawer();

            // The default bar width and bar height of a linear barcode. Pdf2DBarcode replaces both
            // in its own constructor.
            this.xDimension = 0.864;
            this.yDimension = 50;
            quietZones = new PdfBarcodeQuietZones();
            // Each quiet-zone side defaults to 3.0, the multiplier described on QuietZones.
            quietZones.Left = quietZones.Right = quietZones.Top = quietZones.Bottom = 3.0;
        }

        /// <summary>
        /// Reads and writes the graphics target held by drawer, which RenderBars draws through.
        /// </summary>
        internal PdfGraphics Graphics
        {
            get
            {
                return drawer.Graphics;
            }
            set
            {
                drawer.Graphics = value;
            }
        }

        /// <summary>
        /// Exposes the left quiet zone. The next three properties expose the right, top and bottom
        /// zones in the same way.
        /// </summary>
        internal double LeftQuietZone
        {
            get
            {
                return quietZones.Left;
            }
        }

        internal double RightQuietZone
        {
            get
            {
                return quietZones.Right;
            }
        }

        internal double TopQuietZone
        {
            get
            {
                return quietZones.Top;
            }
        }

        internal double BottomQuietZone
        {
            get
            {
                return quietZones.Bottom;
            }
        }

        protected double left;        
        internal double Left
        {
            get { return this.left; }
            set { this.left = value; }
        }

        internal double top;
        internal double Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        /// <summary>
        /// Gets the actual width of astract barcode based on input data and X Dimension.
        /// </summary>
        public double Width
        {
            get
            {
                return this.GetActualWidth();
            }
        }

        /// <summary>
        /// Gets the actual height of an abstract barcode based on input data and Y Dimension.
        /// </summary>
        public double Height
        {
            get
            {
                return this.GetActualHeight();
            }
        }

        protected PdfColor backgroundColor;
        /// <summary>
        /// Gets or sets background color of this barcode.
        /// For correct printing, background color should be light.
        /// </summary>
        public PdfColor BackgroundColor
        {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; }
        }

        protected PdfColor barColor;
        /// <summary>
        /// Gets or sets the color of bars (bar elements) of this barcode.
        /// </summary>
        public PdfColor BarColor
        {
            get { return this.barColor; }
            set { this.barColor = value; }
        }

        protected PdfColor textColor;
        /// <summary>
        /// Gets or sets color of text drawn beneath the barcode.
        /// </summary>
        public PdfColor TextColor
        {
            get { return this.textColor; }
            set { this.textColor = value; }
        }

        protected string data;
        /// <summary>
        /// Gets or sets the data value. Depending barcode this can have different format and length.
        /// Refer to concrete barcode for specific information.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">If this property is set for data string contains characters that cannot be encoded or for invalid data length.</exception>
        public string Data
        {
            get { return this.data; }
            set 
            {
                // Validation runs before assignment, so rejected input leaves the previous data
                // value unchanged.
                if (!this.ValidateData(value))
                    throw new ArgumentOutOfRangeException("Data", "Unsupported characters in barcode data or invalid data length.");

                this.data = value;
            }
        }


        /// <summary>
        /// Gets quiet zones property.
        /// Quite zones is blank margin around barcode bars. It allow barcode reader to detect a barcode.
        /// Define quite zone using integer multiplier, like 10 to have quite zone 10 * XDimension wide one each side.
        /// The margin is always white even if <see cref="PdfBarcode.BackgroundColor"/> is set to other color.
        /// </summary>
        public PdfBarcodeQuietZones QuietZones
        {
            get
            {
                return this.quietZones;
            }
        }
        
        private PdfBarcodeQuietZones quietZones;

        protected double xDimension;
        /// <summary>
        /// Gets or sets X Dimension of this barcode.
        /// X Dimension specify width of narrow bar of this barcode.
        /// This value might be not set exactly as it given.
        /// It might be adjusted to fit to a certain PCL printer requirements.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">If this property is set for value less than or equal to zero.</exception>
        public double XDimension
        {
            get { return this.xDimension; }
            set 
            {
                // Zero or negative widths are rejected, since each bar width is a multiple of this
                // value.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("XDimension", "XDimension cannot be less than or equal to zero.");
                    
                this.xDimension = value; 
            }
        }

        protected double yDimension;
        /// <summary>
        /// Gets or sets Y Dimension of this barcode.
        /// Y Dimension specify height of bars of this barcode.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">If this property is set for value less than or equal to zero.</exception>
        public virtual double YDimension
        {
            get { return this.yDimension; }
            set 
            {
                // Zero or negative heights are rejected.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("YDimension", "YDimension cannot be less than or equal to zero.");
                
                this.yDimension = value; 
            }
        }

        /// <summary>
        /// Initialize the derived barcode.
        /// </summary>
        protected virtual void Initialize()
        { }

        /// <summary>
        /// Gets the actual width of an abstract barcode.
        /// The derived barcodes will override the method and will calculate teh value
        /// in the way particular barcode is represented in barcode reader.
        /// </summary>
        protected virtual double GetActualWidth()
        {
            // The base class reports no size; derived barcodes supply the real width and height.
            return 0;
        }

        /// <summary>
        /// Gets the actual height of an abstract barcode. 
        /// </summary>
        protected virtual double GetActualHeight()
        {
            return 0;
        }


        /// <summary>
        /// Validates input barcode data.
        /// </summary>
        /// <param name="rawData">Input data to check.</param>
        /// <returns>Returns information whether input data is valid for particular barcode type</returns>
        protected internal virtual bool ValidateData(string rawData)
        {
            return true;
        }

        /// <summary>
        /// Encode data passed to this barcode to command stream and send it to PDF
        /// Sets the current pen position after this barcode.
        /// </summary>
        protected internal virtual void Render() { }

        /// <summary>
        /// The base implementation draws nothing and reports zero width.
        /// </summary>
        internal virtual double DrawSymbol(char character, double left, double top, double width, double height)
        {
            return 0;
        }

        /// <summary>
        /// Helper method that send bars to PCL
        /// </summary>
        protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
        {
            double barWidthLeft = left;

            // Elements alternate between bar and space. evenIsBar decides whether the element at
            // index 0 is drawn.
            bool renderBar = evenIsBar;

            for (int i = 0; i < bars.Length; i++)
            {
                if (renderBar)
                {
                    // Only bars are painted, in barColor. Spaces are left unpainted and only
                    // advance the position.
                    this.drawer.FillRectangle(left, top, bars[i] * barWidth, barHeight, this.barColor);
                }

                // Each element width is a multiple of barWidth. For example, bars [2, 1, 1] with
                // barWidth 0.5 advance the position by 1.0, 0.5 and 0.5.
                left += bars[i] * barWidth;
                renderBar = !renderBar;
            }

            // Returns the total width consumed, spaces included: 2.0 in the example above. This
            // lets callers place the next symbol directly after this one.
            return left - barWidthLeft;
        }

        /// <summary>
        /// Get bars array from bit code. Each bar width is the number of consecutive equal bits. The array ends with stop bar.
        /// The parameters passed configure converting process.
        /// </summary>
        /// <param name="bitCode">Bit code with bits represented elements of barcode.</param>
        /// <param name="bitCount">Number of bits in bit code passed to the method.</param>
        /// <param name="barCount">Number of bars represented by bits.</param>
        /// <param name="stopBarWidth">Width of stop bar (narrow or wide). Stop bar could be represented by last bits.</param>
        /// <returns></returns>
        protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
        {
            // The array has one slot per bar, plus a trailing slot for the stop bar when
            // stopBarWidth is nonzero. A stopBarWidth of zero means no stop bar is appended.
            byte[] barsArray = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];
            // Bits are read from the least significant end, so the array is filled from its last
            // slot backwards. The result therefore lists bars in most-significant-bit-first order.
            int posInArray = barsArray.Length - 1;

            if (stopBarWidth > 0)
            {
                // The stop bar always occupies the final slot, after all bars decoded from
                // bitCode.
                barsArray[posInArray] = stopBarWidth;
                posInArray--;
            }

            byte currentBarLength = 0;
            // The first run takes the colour of bit 0, so the first bit never closes a run early.
            int currentBitColor = bitCode & 1;
            
            // For example, bitCode 13 (binary 1101) with bitCount 4, barCount 3 and no stop bar
            // yields runs 1, 0, 11 read upward. These are stored backwards as [2, 1, 1].
            for (int i = 0; i < bitCount; i++)
            {
                int currentBit = bitCode >> i;
                currentBit &= 1;

                // barCount must match the number of runs in the low bitCount bits. More runs drive
                // posInArray below zero and throw. Fewer runs leave leading slots at zero.
                if (currentBit == currentBitColor)
                {
                    currentBarLength++;
                }
                else
                {                    
                    // A change of bit closes the current run. The new run starts at length 1 for
                    // the bit just read.
                    barsArray[posInArray] = currentBarLength;
                    posInArray--;
                    currentBarLength = 1;
                }

                currentBitColor = currentBit;
            }

            // The loop never stores the run still open at the end, so it is written here.
            barsArray[posInArray] = currentBarLength; //fill last bar length
            return barsArray;
        }

    }

    /// <summary>
    /// Represents two dimensional barcode.
    /// </summary>
    public abstract class Pdf2DBarcode : PdfBarcode
    {
        /// <summary>
        /// Initializes a new instance of the Pdf2DBarcode class.
        /// </summary>
        public Pdf2DBarcode()
        {
            // Text data starts as null so that GetData can tell whether text or binary input was
            // supplied.
            this.data = null; //due to binary data possibilities
            // A two-dimensional barcode defaults to a smaller module height than the linear
            // default of 50.
            this.xDimension = 0.864f;
            this.yDimension = 9f;
        }

        protected byte[] binaryData;
        /// <summary>
        /// Gets or sets the binary data to encode in this two dimensional barcode.
        /// </summary>
        public byte[] BinaryData
        {
            get { return this.binaryData; }
            set 
            {
                // The setter stores the array itself and does not validate it.
                this.binaryData = value;
            }
        }

        /// <summary>
        /// Returns binary data for this barcode.
        /// </summary>
        protected byte[] GetData()
        {
            // Binary data takes precedence when both binary data and text are set.
            if (this.binaryData != null)
            {
                return this.binaryData;
            }
            else if (this.data != null)
            {
                // Text is converted to bytes only when no binary data has been supplied.
                return PdfWinAnsiEncoding.Instance.Encode(this.data);
            }
            else
            {
                // Returns null when neither binary data nor text is set. Callers must handle that
                // case.
                return null;
            }
        }

        /// <summary>
        /// Overriden data validation for binary data for two dimensional barcodes.
        /// </summary>
        protected internal override bool ValidateData(string rawData)
        {
            //for binary data can't verify the data
            return true;
        }

    }
}
