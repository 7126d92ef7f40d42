/*
 * Sets up Code 11: digits and '-' each have a five-element pattern of three bars and two spaces,
 * and a Value from 0 to 10, with '*' as both start and stop. Check characters are on by default.
 * GetCheckSumSymbols computes a C character over the data and, when data plus C reaches ten
 * characters, a K character over both. The base class appends them before the stop character.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    public class PdfCode11Barcode : Pdf1DBarcode
    {
        public PdfCode11Barcode()
        {
        }

        public PdfCode11Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            allowedSymbols = "0123456789-";
            enableCheckSum = true;

            // Value drives the check-digit weighting; '-' counts as 10 and '*' as 0.
            symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 2 });     //N,N,N,N,W
            symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 2, 1, 1, 1, 2 });     //W,N,N,N,W
            symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 2, 1, 1, 2 });     //N,W,N,N,W
            symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 2, 2, 1, 1, 1 });     //W,W,N,N,N
            symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 2, 1, 2 });     //N,N,W,N,W
            symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 2, 1, 2, 1, 1 });     //W,N,W,N,N
            symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 });     //N,W,W,N,N
            symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 2, 2 });     //N,N,N,W,W
            symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 });     //W,N,N,W,N
            symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 2, 1, 1, 1, 1 });     //W,N,N,N,N
            symbolTable['-'] = new BarcodeSymbol('-', 10, new byte[] { 1, 1, 2, 1, 1 });     //N,N,W,N,N
            symbolTable['*'] = new BarcodeSymbol('*', 0, new byte[] { 1, 1, 2, 2, 1 });     //N,N,W,W,N
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char resultC = '\0';
                char resultK = '\0';

                //compute c check digit
                int sum = 0;
                string newData = data;
                int length = newData.Length;
                int i;
                int factor;
                BarcodeSymbol temp;

                // Weights run 1, 2, … 10 from the rightmost character and then repeat. For "123"
                // the weights are 3, 2, 1, so the sum is 3 + 4 + 3 = 10, which stays 10 mod 11 and
                // maps to '-'.
                for (i = 0; i < length; i++)
                {
                    factor = (length - i) % 10;
                    if (factor == 0)
                    {
                        factor = 10;
                    }

                    // A character with no table entry makes the indexer throw
                    // KeyNotFoundException.
                    temp = symbolTable[newData[i]];

                    if (temp != null)
                    {
                        sum = sum + temp.Value * factor;
                    }
                }

                sum = sum % 11;

                // Values 0 to 10 map back through GetSymbolByValue, so 10 becomes '-'.
                resultC = GetSymbolByValue(sum);

                if (resultC != '\0')
                {
                    newData = newData + resultC;
                }

                //compute k check digit
                int j;
                BarcodeSymbol temp2;

                // K is computed only when data plus C is at least ten characters long. For
                // example, "123-" has four, so only C is returned.
                if (newData.Length >= 10)
                {
                    sum = 0;
                    length = newData.Length;

                    for (i = 0; i < length; i++)
                    {
                        // Same scheme as C, but the weights cycle 1 to 9 and C itself is weighted
                        // as the rightmost character.
                        j = (length - i) % 9;
                        if (j == 0)
                        {
                            j = 9;
                        }

                        temp2 = symbolTable[newData[i]];

                        if (temp2 != null)
                        {
                            sum = sum + temp2.Value * j;
                        }
                    }

                    sum = sum % 11;

                    resultK = GetSymbolByValue(sum);
                }

                // The returned array holds C, then K when one was computed.
                int checkDigitsCount = 1;

                if (resultK != '\0')
                {
                    checkDigitsCount++;
                }

                char[] symbols = new char[checkDigitsCount];
                symbols[0] = resultC;

                if (resultK != '\0')
                {
                    symbols[1] = resultK;
                }

                return symbols;
            }

            // With EnableCheckSum false, no check characters are produced.
            return null;
        }
    }
}
