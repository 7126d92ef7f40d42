using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the SSCC-18 barcode, a product and service identification number used to identify logistic units.
	/// </summary>
	public class PdfSscc18Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfSscc18Barcode class.
		/// </summary>
		public PdfSscc18Barcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfSscc18Barcode class with the specified barcode data.
		/// </summary>
		/// <param name="data">The barcode data.</param>
		public PdfSscc18Barcode(string data)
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
			// Seventeen digits are required; the computed check digit makes eighteen.
			requiredLength = new int[] { 17 };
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

				// Weights alternate 3 and 1 from the rightmost digit, so the last data digit
				// always gets 3.
				bool weight = true;
				for (int i = data.Length - 1; i >= 0; i--)
				{
					var weightC = weight ? 3 : 1;
					var value = data[i] - '0';
					sum += value * weightC;
					weight = !weight;
				}

				// Example: 16 zeros then 2 gives 2*3 = 6, so the check digit is 4; a multiple of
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

			// The "(00)" prefix shown here matches the "00" encoded after the function character.
			return "(00)" + data + checksum;
		}
		/// <summary>
		/// Generate text required to encode.
		/// </summary>
		/// <returns>Returns a text to encode.</returns>
		protected override string GetBarcodeSymbols()
		{
			var start = startSymbol == (char)0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var stop = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			// This character stands for the leading function code; it must come right after the
			// start symbol.
			var function1 = new string('ð', 1);
			// Indexing the checksum array assumes checksums are on, which Initialize guarantees
			// unless the setting is changed later.
			var retval = start + function1 + "00" + data + new string(GetCheckSumSymbols()[0], 1) + stop;
			return retval;
		}
	}
}
