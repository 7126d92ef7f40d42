/*
 * Holds one barcode character: the character itself, a numeric value used by check-digit code, and
 * its element widths in modules. GetWidth measures the pattern either by summing the stored widths
 * or by treating every value above 1 as wide at a given ratio.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class BarcodeSymbol
    {
        protected char symbol;
        protected int numericValue;
        protected byte[] bars;

        internal BarcodeSymbol()
        {
        }

        internal BarcodeSymbol(char symbol, int value, byte[] bars)
        {
            this.symbol = symbol;
            this.numericValue = value;
            this.bars = bars;
        }

        internal char Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        internal int Value
        {
            get { return numericValue; }
            set { numericValue = value; }
        }

        internal byte[] Bars
        {
            get { return bars; }
            set { bars = value; }
        }

        /// <summary>
        /// Ratio 1 sums the raw values; any other ratio counts elements above 1 as wideRatio and
        /// the rest as 1. For {1,1,2,2,1}, ratio 1 gives 7 and ratio 3 gives 1 + 1 + 3 + 3 + 1 = 9.
        /// Null bars give 0.
        /// </summary>
        internal virtual double GetWidth(double wideRatio)
        {
            double result = 0;
            double narrowWidth = 1;

            if (bars != null)
            {
                if (wideRatio == 1)
                {
                    for (int i = 0; i < bars.Length; i++)
                    {
                        result += bars[i];
                    }
                }
                else
                {
                    for (int i = 0; i < bars.Length; i++)
                    {
                        if (bars[i] > 1)
                        {
                            result += wideRatio * narrowWidth;
                        }
                        else
                        {
                            result += narrowWidth;
                        }
                    }
                }
            }

            return result;
        }
    }
}
