/*
 * Configures a digits-only barcode variant by replacing its parent's setup with its own start and
 * stop markers, a wide-to-narrow ratio of 2, and a bar pattern for each digit.
 */
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
    public class PdfCoop25Barcode : PdfCode25Barcode
    {
        //initializes instance of PdfCoop25Barcode
        public PdfCoop25Barcode(){}

        //initializes instance of PdfCoop25Barcode
        public PdfCoop25Barcode(string data) : base(data){}

        /// <summary>
        /// Does not call base.Initialize, so everything this variant depends on must be set here.
        /// It writes into symbolTable, which must already exist before this method runs.
        /// </summary>
        protected override void Initialize()
        {
            // 0xFE and 0xFF are not in allowedSymbols, so input data cannot contain the start or
            // stop markers.
            startSymbol = (char)0xFE;
            stopSymbol = (char)0xFF;
            allowedSymbols = "0123456789";
            // With a ratio of 2, a width of 2 in the patterns below is a wide element twice as
            // wide as a narrow one.
            wideToNarrowRatio = 2;

            // Each digit has five element widths, exactly two of them wide. The second argument is
            // the digit's value.
            symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 2, 2, 1, 1, 1 });
            symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 1, 1, 1, 2, 2 });
            symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 1, 2, 1, 2 });
            symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 1, 1, 2, 2, 1 });
            symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 2, 1, 1, 2 });
            symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 1, 2, 1, 2, 1 });
            symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 2, 1, 1, 1, 2 });
            symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 2, 1, 2, 1, 1 });
            // Start and stop patterns have three elements and pass 0 as their value.
            symbolTable[(char)0xFE] = new BarcodeSymbol((char)0xFE, 0, new byte[] { 2, 1, 2 }); //start
            symbolTable[(char)0xFF] = new BarcodeSymbol((char)0xFF, 0, new byte[] { 1, 2, 2 }); //stop
        }
    }
}
