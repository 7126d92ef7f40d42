/*
 * Sets up Codabar: 16 data characters plus start 'A' and stop 'B', each a seven-element pattern of
 * four bars and three spaces where 1 is narrow and 2 is wide. No checksum is computed here, so the
 * base GetCheckSumSymbols returns null and EnableCheckSum has no effect. Every Value is 0.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    public class PdfCodabarBarcode : Pdf1DBarcode
    {
        public PdfCodabarBarcode()
        {
        }

        public PdfCodabarBarcode(string data)
        {
            // The parameterless base constructor still runs first, so Initialize fills the table
            // before Data is set.
            this.Data = data;
        }

        protected override void Initialize()
        {
            startSymbol = 'A';
            stopSymbol = 'B';
            // 'A' and 'B' are absent here, so data that passes ValidateData cannot contain the
            // start or stop characters.
            allowedSymbols = "0123456789-$:/.+";

            // Digits, '-' and '$' each have two wide elements, totalling 9 modules. The other
            // characters have three wide elements, totalling 10, and GetBarcodeWidth sums these.
            symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 1, 2, 2 });     //N,N,N,N,N,W,W
            symbolTable['1'] = new BarcodeSymbol('1', 0, new byte[] { 1, 1, 1, 1, 2, 2, 1 });     //N,N,N,N,W,W,N
            symbolTable['2'] = new BarcodeSymbol('2', 0, new byte[] { 1, 1, 1, 2, 1, 1, 2 });     //N,N,N,W,N,N,W
            symbolTable['3'] = new BarcodeSymbol('3', 0, new byte[] { 2, 2, 1, 1, 1, 1, 1 });     //W,W,N,N,N,N,N
            symbolTable['4'] = new BarcodeSymbol('4', 0, new byte[] { 1, 1, 2, 1, 1, 2, 1 });     //N,N,W,N,N,W,N
            symbolTable['5'] = new BarcodeSymbol('5', 0, new byte[] { 2, 1, 1, 1, 1, 2, 1 });     //W,N,N,N,N,W,N
            symbolTable['6'] = new BarcodeSymbol('6', 0, new byte[] { 1, 2, 1, 1, 1, 1, 2 });     //N,W,N,N,N,N,W
            symbolTable['7'] = new BarcodeSymbol('7', 0, new byte[] { 1, 2, 1, 1, 2, 1, 1 });     //N,W,N,N,W,N,N
            symbolTable['8'] = new BarcodeSymbol('8', 0, new byte[] { 1, 2, 2, 1, 1, 1, 1 });     //N,W,W,N,N,N,N
            symbolTable['9'] = new BarcodeSymbol('9', 0, new byte[] { 2, 1, 1, 2, 1, 1, 1 });     //W,N,N,W,N,N,N
            symbolTable['-'] = new BarcodeSymbol('-', 0, new byte[] { 1, 1, 1, 2, 2, 1, 1 });     //N,N,N,W,W,N,N
            symbolTable['$'] = new BarcodeSymbol('$', 0, new byte[] { 1, 1, 2, 2, 1, 1, 1 });     //N,N,W,W,N,N,N
            symbolTable[':'] = new BarcodeSymbol(':', 0, new byte[] { 2, 1, 1, 1, 2, 1, 2 });     //W,N,N,N,W,N,W
            symbolTable['/'] = new BarcodeSymbol('/', 0, new byte[] { 2, 1, 2, 1, 1, 1, 2 });     //W,N,W,N,N,N,W
            symbolTable['.'] = new BarcodeSymbol('.', 0, new byte[] { 2, 1, 2, 1, 2, 1, 1 });     //W,N,W,N,W,N,N
            symbolTable['+'] = new BarcodeSymbol('+', 0, new byte[] { 1, 1, 2, 1, 2, 1, 2 });     //N,N,W,N,W,N,W
            symbolTable['A'] = new BarcodeSymbol('A', 0, new byte[] { 1, 1, 2, 2, 1, 2, 1 });     //N,N,W,W,N,W,N
            symbolTable['B'] = new BarcodeSymbol('B', 0, new byte[] { 1, 2, 1, 2, 1, 1, 2 });     //N,W,N,W,N,N,W
        }
    }
}
