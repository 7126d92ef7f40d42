/*
 * Postal symbol whose width ignores both the ratio and the stored values: one unit per entry plus
 * one between neighbours.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class PostalBarcodeSymbol : BarcodeSymbol
    {
        internal PostalBarcodeSymbol()
        {
        }

        internal PostalBarcodeSymbol(char symbol, int value, byte[] bars)
            : base(symbol, value, bars)
        {
        }

        internal override double GetWidth(double wideRatio)
        {
            double result = 0;

            if (bars != null)
            {
                // For example, five entries give 2 × 5 − 1 = 9.
                result = 2 * bars.Length - 1;
            }

            return result;
        }
    }
}
