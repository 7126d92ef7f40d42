using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the SCC-14 barcode, a barcode used to identify containers, often shipped to warehouses and retail distribution centers.
	/// </summary>
	public class PdfScc14Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfScc14Barcode class.
		/// </summary>
		public PdfScc14Barcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfScc14Barcode class.
		/// </summary>
		/// <param name="data">The barcode data.</param>
		public PdfScc14Barcode(string data)
			: base(data)
		{
		}
		/// <summary>
		/// Method used to intialize the barcode. Called in the class constructors.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			allowedSymbols = "0123456789";
			// Thirteen digits are required; the computed check digit makes fourteen.
			requiredLength = new int[] { 13 };
			showCheckSum = true;
			enableCheckSum = true;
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

				// Weights alternate 3 and 1 starting from the rightmost digit, so the last data
				// digit always gets 3.
				bool weight = true;
				for (int i = data.Length - 1; i >= 0; i--)
				{
					var weightC = weight ? 3 : 1;
					var value = data[i] - '0';
					sum += value * weightC;
					weight = !weight;
				}

				// Example: 13 zeros then 1 gives 1*3 = 3, so the check digit is 7; a multiple of
				// 10 gives 0.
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

			return null;
		}
		/// <summary>
		/// Generates an output text based on data stored at a barcode.
		/// </summary>
		/// <returns>Returns a text displayed under barcode.</returns>
		protected override string GetBarcodeText()
		{
			var checksum = "";

			if (showCheckSum)
			{
				var checkSymb = GetCheckSumSymbols();
				if (checkSymb != null)
				{
					checksum = new string(checkSymb[0], 1);
				}
			}

			// The "(01)" prefix shown here matches the "01" that GetBarcodeSymbols encodes after
			// the function character.
			return "(01)" + data + checksum;
		}
		/// <summary>
		/// Generate text required to encode.
		/// </summary>
		/// <returns>Returns a text to encode.</returns>
		protected override string GetBarcodeSymbols()
		{
			var start = startSymbol == (char)0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var stop = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			// This character stands for the leading function code of the encoded data; it must
			// stay first after the start symbol.
			var function1 = new string('ð', 1);
			// This indexes the checksum array directly, so it depends on enableCheckSum being
			// true; Initialize sets it.
			var retval = start + function1 + "01" + data + new string(GetCheckSumSymbols()[0], 1) + stop;
			return retval;
		}
	}
}
