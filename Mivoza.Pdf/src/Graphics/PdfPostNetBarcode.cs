using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the POSTNET barcode, a United States Postal Service barcode used to encode ZIP Codes for automated mail processing.
	/// </summary>
	public class PdfPostNetBarcode : PdfPostalBarcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfPostNetBarcode class.
		/// </summary>
		public PdfPostNetBarcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfPostNetBarcode class with the specified barcode data.
		/// </summary>
		/// <param name="data">The barcode data.</param>
		public PdfPostNetBarcode(string data)
			: base(data)

		{
		}
		/// <summary>
		/// Method used to intialize the barcode. Called in the class constructors.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// The same '*' frame bar is written at both ends, so start and stop share one table
			// entry.
			startSymbol = stopSymbol = '*';
			enableCheckSum = true;
			allowedSymbols = "0123456789";
			// Only 5, 9 or 11 digits are accepted; the check digit is added on top of these.
			requiredLength = new int[] { 5, 9, 11 };

			symbolTable['0'] = new PostalBarcodeSymbol('0', 0, new byte[] { 2, 2, 1, 1, 1 });
			symbolTable['1'] = new PostalBarcodeSymbol('1', 1, new byte[] { 1, 1, 1, 2, 2 });
			symbolTable['2'] = new PostalBarcodeSymbol('2', 2, new byte[] { 1, 1, 2, 1, 2 });
			symbolTable['3'] = new PostalBarcodeSymbol('3', 3, new byte[] { 1, 1, 2, 2, 1 });
			symbolTable['4'] = new PostalBarcodeSymbol('4', 4, new byte[] { 1, 2, 1, 1, 2 });
			symbolTable['5'] = new PostalBarcodeSymbol('5', 5, new byte[] { 1, 2, 1, 2, 1 });
			symbolTable['6'] = new PostalBarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 });
			symbolTable['7'] = new PostalBarcodeSymbol('7', 7, new byte[] { 2, 1, 1, 1, 2 });
			symbolTable['8'] = new PostalBarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 });
			symbolTable['9'] = new PostalBarcodeSymbol('9', 9, new byte[] { 2, 1, 2, 1, 1 });
			// The frame symbol has a single full bar and value 0, so it never adds to a checksum.
			symbolTable['*'] = new PostalBarcodeSymbol('*', 0, new byte[] { 2 });
		}
		/// <summary>
		/// Generates barcode's checksum characters for the current barcode data.
		/// </summary>
		/// <returns>An array of checksum characters.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				var retval = new char[1];
				int sum = 0;

				// Every digit has weight 1, so the loop order does not change the sum.
				for (int i = data.Length - 1; i >= 0; i--)
				{
					var value = data[i] - '0';
					sum += value;
				}

				// The digit brings the total up to a multiple of 10. Example: digits 12345 sum to
				// 15, so the check digit is 5; a sum of 20 gives 0, not 10.
				if (sum % 10 == 0)
				{
					retval[0] = '0';
				}
				else
				{
					retval[0] = (char)('0' + (10 - sum % 10));
				}

				return retval;
			}

			// With checksums off, callers get null rather than an empty array.
			return null;
		}
	}
}
