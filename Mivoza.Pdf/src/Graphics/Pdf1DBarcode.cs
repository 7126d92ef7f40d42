/*
 * Lays out and draws one-dimensional barcodes whose symbols are runs of alternating bar and space
 * widths counted in modules. Subclasses fill the symbol table, the start and stop characters and
 * the allowed characters in Initialize, which the constructor calls after setting defaults.
 * GetBarcodeSymbols builds the full symbol string: start character, encoded data, check
 * characters, then stop character. GetBarcodeWidth and Render both walk that same string, so
 * measuring and drawing stay in step. Render scales module counts by xDimension, fills the
 * background and draws the bars through DrawSymbol. It then places the text from GetBarcodeText
 * above, below or over the bars.
 */
using Mivoza.Pdf.Pcl;
using System;
using System.Collections.Generic;

namespace Mivoza.Pdf.Graphics
{
    public abstract class Pdf1DBarcode : PdfBarcode
    {
        /// <summary>
        /// Amount taken off every drawn bar's width, in the same units as the scaled module width.
        /// Half is trimmed from each side so the bar stays centred, and a bar it would shrink to
        /// zero or below is not drawn.
        /// </summary>
        protected double barWidthReduction;
        protected bool enableCheckSum;
        protected PdfFont font;
        protected PdfBarcodeTextPosition barcodeTextPosition;
        protected bool showCheckSum;
        protected bool showStartStopCharacters;
        /// <summary>
        /// Lengths that valid data may have. Null allows any length, while a non-null empty array
        /// makes ValidateData reject all non-empty data.
        /// </summary>
        protected int[] requiredLength;
        /// <summary>
        /// A value of '\0' here or in stopSymbol means GetBarcodeSymbols adds no such character.
        /// </summary>
        protected char startSymbol;
        protected char stopSymbol;
        protected double intercharacterGapSize;
        /// <summary>
        /// Every data character must appear in this string for ValidateData to pass. With the empty
        /// default, any non-empty data is rejected until a subclass sets it.
        /// </summary>
        protected string allowedSymbols;
        /// <summary>
        /// Maps each encodable character, start and stop characters included, to its bar pattern.
        /// Lookups use the indexer, so a character with no entry throws KeyNotFoundException.
        /// </summary>
        internal Dictionary<char, BarcodeSymbol> symbolTable;

        public Pdf1DBarcode()
        {
            enableCheckSum = false;
            // Width of one module; every module count and every bar width is multiplied by it when
            // drawn or measured.
            xDimension = 0.86400002241134644D;
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
            showCheckSum = false;
            showStartStopCharacters = true;
            intercharacterGapSize = 1;
            // Quiet zones are counted in modules, like symbol widths, and are scaled by xDimension
            // when used.
            QuietZones.Left = QuietZones.Right = 2;
            requiredLength = null;
            startSymbol = '\0';
            stopSymbol = '\0';
            allowedSymbols = string.Empty;
            symbolTable = new Dictionary<char, BarcodeSymbol>();
            barWidthReduction = 0;

            // Called last so a subclass's Initialize overrides the defaults above. It runs before
            // the subclass constructor body, so it cannot rely on anything that body sets.
            Initialize();
        }

        public Pdf1DBarcode(string data)
            : this()
        {
            this.Data = data;
        }

        public bool EnableCheckSum
        {
            get
            {
                return enableCheckSum;
            }

            set
            {
                enableCheckSum = value;
            }
        }

        public PdfFont Font
        {
            get
            {
                return font;
            }

            set
            {
                font = value;
            }
        }

        public PdfBarcodeTextPosition BarcodeTextPosition
        {
            get
            {
                return barcodeTextPosition;
            }

            set
            {
                barcodeTextPosition = value;
            }
        }

        public bool ShowCheckSum
        {
            get
            {
                return showCheckSum;
            }

            set
            {
                showCheckSum = value;
            }
        }

        internal int[] RequiredLength
        {
            get
            {
                return requiredLength;
            }

            set
            {
                requiredLength = value;
            }
        }

        internal char StartSymbol
        {
            get
            {
                return startSymbol;
            }

            set
            {
                startSymbol = value;
            }
        }

        internal char StopSymbol
        {
            get
            {
                return stopSymbol;
            }

            set
            {
                stopSymbol = value;
            }
        }

        internal double IntercharacterGapSize
        {
            get
            {
                return intercharacterGapSize;
            }

            set
            {
                intercharacterGapSize = value;
            }
        }

        internal string AllowedSymbols
        {
            get
            {
                return allowedSymbols;
            }

            set
            {
                allowedSymbols = value;
            }
        }

        internal Dictionary<char, BarcodeSymbol> SymbolTable
        {
            get
            {
                return symbolTable;
            }

            set
            {
                symbolTable = value;
            }
        }

        protected override void Initialize()
        {
        }

        protected override double GetActualWidth()
        {
            // Module count from GetBarcodeWidth, quiet zones included, scaled to drawing units.
            return GetBarcodeWidth() * xDimension;
        }

        protected override double GetActualHeight()
        {
            // Bar height plus the top and bottom quiet zones, which are in modules and so scaled
            // by xDimension. Only Top or Bottom text adds one font size; other positions add
            // nothing.
            double displayHeight = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;

            if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
            {
                if (font != null)
                {
                    displayHeight += font.Size;
                }
            }

            return displayHeight;
        }

        protected internal override bool ValidateData(string rawData)
        {
            // Null or empty data is accepted without checking characters or length.
            if (rawData == null || rawData.Length == 0)
            {
                return true;
            }

            for (int i = 0; i < rawData.Length; i++)
            {
                // One character missing from allowedSymbols fails the whole string.
                if (allowedSymbols.IndexOf(rawData[i]) == -1)
                {
                    return false;
                }
            }

            // The length must equal one listed value exactly, e.g. {8, 13} accepts 8 or 13
            // characters and rejects 12.
            if (requiredLength != null)
            {
                for (int j = 0; j < requiredLength.Length; j++)
                {
                    if (rawData.Length == requiredLength[j])
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        protected internal override void Render()
        {
            string symbols = GetBarcodeSymbols();
            double barcodeWidth = GetBarcodeWidth() * xDimension;

            // Zero width means nothing to draw, so the method returns before even the background
            // is filled.
            if (barcodeWidth == 0)
                return;

            double textHeight = 0;
            double fontSize = 0;
            double curHeight = Height;
            double curWidth = Width;
            // Top edge of the bar area, just below the top quiet zone.
            double curTop = top + TopQuietZone * xDimension;
            string text = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                // Measured once here and handed to DrawText below.
                textHeight = font.GetTextWidth(text);
                fontSize = font.Size;
            }

            //first, draw background
            if (backgroundColor != null)
            {
                // The background covers the full Width by Height box, quiet zones included, and is
                // filled before the bars so they paint over it.
                drawer.FillRectangle(left, top, curWidth, curHeight, backgroundColor);
            }

            //draw the barcode lines
            curHeight -= (TopQuietZone + BottomQuietZone) * xDimension;

            // curHeight is now the space between the top and bottom quiet zones; the bars use all
            // of it unless the text sits outside them.
            double barcodeHeight = curHeight;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    // Top or Bottom text takes one font size plus one unit of gap from the bar
                    // height. For Top, the bars also move down by that amount so the text fits
                    // above them. Other positions keep the full height and the text is drawn over
                    // the bars.
                    barcodeHeight = curHeight - fontSize - 1;

                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                    {
                        curTop += fontSize + 1;
                    }
                }
            }

            //draw barcode
            double lastRight = LeftQuietZone * xDimension;
            // lastRight starts after the left quiet zone and is relative to left, since DrawSymbol
            // adds left itself. Each step adds the symbol's drawn width and one intercharacter
            // gap, the same spacing GetBarcodeWidth counts.
            for (int i = 0; i < symbols.Length; i++)
            {
                double barsWidth = DrawSymbol(symbols[i], lastRight, curTop, barcodeHeight, xDimension);
                lastRight += barsWidth + intercharacterGapSize * xDimension;
            }

            //draw the text
            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                // Top and TopEmbedded align the text to the top of the box; every other position
                // aligns it to the bottom.
                PdfStringVerticalAlign verticalAlign = barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                // The text box spans the barcode width and the area between the quiet zones,
                // starting at the bar top before any Top shift.
                drawer.DrawText(text, font, left, top + TopQuietZone * xDimension,
                    barcodeWidth, curHeight, textHeight, verticalAlign, textColor, backgroundColor);
            }
        }

        /// <summary>
        /// Draws one symbol at x relative to left and returns the width it covered. Even indices of
        /// Bars are bars and are filled; odd indices are spaces and only advance x. Each element is
        /// Bars[i] modules wide: e.g. Codabar '0' {1,1,1,1,1,2,2} at module width 0.864 fills four
        /// bars and returns 9 × 0.864 = 7.776.
        /// </summary>
        internal override double DrawSymbol(char symbolChar, double x, double y, double height, double moduleWidth)
        {
            BarcodeSymbol symbol = symbolTable[symbolChar];
            double currentRight = x;

            // The local x becomes absolute for drawing; the return value subtracts left and the
            // starting position again.
            x += left;

            // A null table entry draws nothing and returns 0.
            if (symbol != null)
            {
                for (int i = 0; i < symbol.Bars.Length; i++)
                {
                    if (i % 2 == 0 && symbol.Bars[i] * moduleWidth - barWidthReduction > 0)
                        this.drawer.FillRectangle(x + barWidthReduction / 2, y, symbol.Bars[i] * moduleWidth - barWidthReduction, height, barColor);
                    x += symbol.Bars[i] * moduleWidth;
                }
            }

            return x - left - currentRight;
        }

        /// <summary>
        /// Width in modules. GetWidth(1) sums the raw pattern values, e.g. Code 11 '*' {1,1,2,2,1}
        /// gives 7; a null entry counts as 0.
        /// </summary>
        internal virtual double GetSymbolWidth(char symbolChar)
        {
            BarcodeSymbol symbol = symbolTable[symbolChar];

            if (symbol == null)
            {
                return 0;
            }

            return symbol.GetWidth(1);
        }

        /// <summary>
        /// Total width in modules: left quiet zone, each symbol's width, one gap between neighbours
        /// but none after the last, then the right quiet zone. With quiet zones of 2 and a gap of
        /// 1, Codabar "12" becomes "A12B" with widths 10, 9, 9 and 10, giving 2 + 38 + 3 + 2 = 45
        /// modules.
        /// </summary>
        protected internal virtual double GetBarcodeWidth()
        {
            double barCount = LeftQuietZone;
            string symbols = GetBarcodeSymbols();

            for (int i = 0; i < symbols.Length; i++)
            {
                barCount += GetSymbolWidth(symbols[i]);
                if (i != symbols.Length - 1)
                    barCount += intercharacterGapSize;
            }

            barCount += RightQuietZone;
            return barCount;
        }

        /// <summary>
        /// Linear search that returns the first symbol whose Value equals checkValue, or '\0' when
        /// none does. Check-digit code uses it to turn a computed value back into a character.
        /// </summary>
        protected char GetSymbolByValue(int checkValue)
        {
            foreach (KeyValuePair<char, BarcodeSymbol> symbol in symbolTable)
            {
                if (symbol.Value.Value == checkValue)
                    return symbol.Value.Symbol;
            }

            return '\0';
        }

        /// <summary>
        /// No check characters by default; GetBarcodeSymbols and GetBarcodeText treat null as none.
        /// </summary>
        protected internal virtual char[] GetCheckSumSymbols()
        {
            return null;
        }

        /// <summary>
        /// Start and stop characters are left out when they are '\0' or showStartStopCharacters is
        /// false. Check characters, when returned, are always encoded, whatever showCheckSum says.
        /// </summary>
        protected virtual string GetBarcodeSymbols()
        {
            char[] checkSum = null;
            string checkSumString = string.Empty;

            checkSum = GetCheckSumSymbols();

            if (checkSum != null)
            {
                for (int i = 0; i < checkSum.Length; i++)
                {
                    checkSumString += checkSum[i];
                }
            }

            string startSymbol = this.startSymbol == '\0' || !showStartStopCharacters ? string.Empty : new string(this.startSymbol, 1);
            string stopSymbol = this.stopSymbol == '\0' || !showStartStopCharacters ? string.Empty : new string(this.stopSymbol, 1);
            string result = startSymbol + GetDataToEncode(data) + checkSumString + stopSymbol;
            return result;
        }

        /// <summary>
        /// The readable text is the raw data, plus check characters only when showCheckSum is true.
        /// Start and stop characters and any GetDataToEncode mapping never appear in it.
        /// </summary>
        protected virtual string GetBarcodeText()
        {
            string returnString = data;
            char[] checkSum = GetCheckSumSymbols();

            if (showCheckSum && checkSum != null)
            {
                for (int i = 0; i < checkSum.Length; i++)
                {
                    returnString += checkSum[i];
                }
            }

            return returnString;
        }

        /// <summary>
        /// Hook for subclasses to transform data before encoding; by default the data passes
        /// through unchanged.
        /// </summary>
        protected virtual string GetDataToEncode(string originalData)
        {
            return originalData;
        }
    }
}
