using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a Code 39 barcode: digits, capitals and "-. $/+%", framed by '*', with an
    /// optional modulo 43 check character.
    /// </summary>
    public class PdfCode39Barcode : Pdf1DBarcode
    {
        private const string Symbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        // Nine elements (bar, space, ...) per character; 1 marks a wide element.
        private static readonly string[] Patterns =
        {
            "000110100", "100100001", "001100001", "101100000", "000110001", "100110000", "001110000", "000100101", "100100100", "001100100",
            "100001001", "001001001", "101001000", "000011001", "100011000", "001011000", "000001101", "100001100", "001001100", "000011100",
            "100000011", "001000011", "101000010", "000010011", "100010010", "001010010", "000000111", "100000110", "001000110", "000010110",
            "110000001", "011000001", "111000000", "010010001", "110010000", "011010000", "010000101", "110000100", "011000100", "010101000",
            "010100010", "010001010", "000101010",
        };

        /// <summary>
        /// Width of a wide element in narrow elements.
        /// </summary>
        protected double wideToNarrowRatio = 2.0;

        private double builtRatio;

        /// <summary>
        /// Initializes a new instance of the PdfCode39Barcode class.
        /// </summary>
        public PdfCode39Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfCode39Barcode class with the data to encode.
        /// </summary>
        public PdfCode39Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            allowedSymbols = Symbols;
            BuildSymbols();
        }

        /// <summary>
        /// The symbol table is rebuilt when a subclass changed the wide to narrow ratio.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            if (builtRatio != 0 && builtRatio != wideToNarrowRatio)
            {
                BuildSymbols();
            }
            return base.GetBarcodeSymbols();
        }

        private void BuildSymbols()
        {
            builtRatio = wideToNarrowRatio;
            for (int i = 0; i < Symbols.Length; i++)
            {
                symbolTable[Symbols[i]] = new BarcodeSymbol(Symbols[i], i, Bars(Patterns[i]));
            }
            symbolTable['*'] = new BarcodeSymbol('*', -1, Bars("010010100"));
        }

        /// <summary>
        /// The modulo 43 check character, when the check sum is enabled.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (!enableCheckSum || data == null)
            {
                return null;
            }
            int sum = 0;
            foreach (char c in data)
            {
                sum += Symbols.IndexOf(c);
            }
            return new char[] { Symbols[sum % 43] };
        }

        private byte[] Bars(string pattern)
        {
            byte wide = (byte)System.Math.Max(2, System.Math.Round(wideToNarrowRatio));
            byte[] bars = new byte[pattern.Length];
            for (int i = 0; i < pattern.Length; i++)
            {
                bars[i] = pattern[i] == '1' ? wide : (byte)1;
            }
            return bars;
        }
    }
}
