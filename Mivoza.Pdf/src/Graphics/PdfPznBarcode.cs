using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the PZN-Code barcode, a Pharmazentralnummer-Code barcode.
	/// </summary>
	public class PdfPznBarcode : PdfCode39Barcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfPznBarcode class.
		/// </summary>
		public PdfPznBarcode()
			: base()
		{
		}

		///<summary>
		///  Initializes a new instance of the PdfPznBarcode class with the specified barcode data.
		///  data: The barcode data.
		/// </summary>	
		public PdfPznBarcode(string data)
		{
			this.Data = data;
		}

		/// <summary>
		/// Method used to intialize the barcode. Called in the class constructors.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			allowedSymbols = "0123456789";
			// Six data digits are required; the check digit makes the seventh.
			requiredLength = new int[] { 6 };
			showCheckSum = true;
		}

		/// <summary>
		/// Generates barcode's checksum characters for the current barcode data.
		/// </summary>
		/// <returns>An array of checksum characters.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			int sum = 0;
			// Weights start at 2 and rise by one per digit, so six digits use weights 2 to 7.
			int weight = 2;
			var encodedData = GetDataToEncode(data);

			for (int i = 0; i < encodedData.Length; i++)
			{
				var symbol = symbolTable[encodedData[i]];
				// The symbol's numeric value is weighted, not the character code, so the lookup
				// table must map each digit to its own value.
				sum += symbol.Value * weight;
				weight++;
			}

			// Example: 123456 gives 2+6+12+20+30+42 = 112, and 112 % 11 = 2, so the check digit is
			// 2.
			sum %= 11;
			// A remainder of 10 has no digit symbol, so no check digit is produced and null is
			// returned.
			if (sum != 10)
			{
				var value = GetSymbolByValue(sum);
				// A value with no matching symbol also yields null instead of a zero character.
				if (value != (char)0)
				{
					var retval = new char[1];
					retval[0] = value;
					return retval;
				}
			}
			return null;
		}

		/// <summary>
		/// Generates an output text based on data stored at a barcode.
		/// </summary>
		/// <returns>Returns a text displayed under barcode</returns>
		protected override string GetBarcodeText()
		{
			char checksum = (char)0;
			if (showCheckSum)
			{
				var checkSymb = GetCheckSumSymbols();
				if (checkSymb != null)
				{
					checksum = checkSymb[0];
				}
			}

			var retVal = "PZN-" + data;

			// The check digit is appended only when one exists; a remainder of 10 leaves the text
			// without it.
			if (checksum != (char)0)
				retVal += checksum;

			return retVal;
		}

		/// <summary>
		/// Generate text required to encode.
		/// </summary>
		/// <returns>Returns a text to encode.</returns>
		protected override string GetBarcodeSymbols()
		{
			var symbols = base.GetBarcodeSymbols();

			// The dash goes at index 1, just after the first symbol of the base sequence, which is
			// expected to be the start symbol.
			symbols = symbols.Insert(1, "-");

			return symbols;
		}
	}
}
