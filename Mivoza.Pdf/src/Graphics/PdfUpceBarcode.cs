using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
using System.Linq;
using System.Text;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the UPC-E barcode, a bar code used to identify a product.
	/// </summary>
	public class PdfUpceBarcode : PdfEanBarcode
	{
		#region Private Fields

		private byte[][] parityPatterns;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfUpceBarcode class.
		/// </summary>
		public PdfUpceBarcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfUpceBarcode class.
		/// </summary>
		/// <param name="data">
		/// The barcode data.
		/// </param>
		public PdfUpceBarcode(string data)
			: base(data)
		{
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Method used to intialize the barcode. Called in the class constructors.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			separateCheckDigit = true;
			splitData = false;
			requiredLength = new int[] { 7 };
			// Rows 0-9 are for number system 0 and rows 10-19 for number system 1, indexed by
			// check digit. Each entry is 16 or 0, an offset added to the digit to pick the symbol
			// set.
			parityPatterns = new byte[20][];

			parityPatterns[0] = new byte[] { 16, 16, 16, 0, 0, 0 };
			parityPatterns[1] = new byte[] { 16, 16, 0, 16, 0, 0 };
			parityPatterns[2] = new byte[] { 16, 16, 0, 0, 16, 0 };
			parityPatterns[3] = new byte[] { 16, 16, 0, 0, 0, 16 };
			parityPatterns[4] = new byte[] { 16, 0, 16, 16, 0, 0 };
			parityPatterns[5] = new byte[] { 16, 0, 0, 16, 16, 0 };
			parityPatterns[6] = new byte[] { 16, 0, 0, 0, 16, 16 };
			parityPatterns[7] = new byte[] { 16, 0, 16, 0, 16, 0 };
			parityPatterns[8] = new byte[] { 16, 0, 16, 0, 0, 16 };
			parityPatterns[9] = new byte[] { 16, 0, 0, 16, 0, 16 };
			parityPatterns[10] = new byte[] { 0, 0, 0, 16, 16, 16 };
			parityPatterns[11] = new byte[] { 0, 0, 16, 0, 16, 16 };
			parityPatterns[12] = new byte[] { 0, 0, 16, 16, 0, 16 };
			parityPatterns[13] = new byte[] { 0, 0, 16, 16, 16, 0 };
			parityPatterns[14] = new byte[] { 0, 16, 0, 0, 16, 16 };
			parityPatterns[15] = new byte[] { 0, 16, 16, 0, 0, 16 };
			parityPatterns[16] = new byte[] { 0, 16, 16, 16, 0, 0 };
			parityPatterns[17] = new byte[] { 0, 16, 0, 16, 0, 16 };
			parityPatterns[18] = new byte[] { 0, 16, 0, 16, 16, 0 };
			parityPatterns[19] = new byte[] { 0, 16, 16, 0, 16, 0 };
			// This entry sets the six-digit guard pattern used by this barcode.
			symbolTable['ÿ'] = new BarcodeSymbol('ÿ', 0, new byte[] { 0, 1, 1, 1, 1, 1, 1 });
		}

		/// <summary>
		/// Generates an output text based on data stored at a barcode.
		/// </summary>
		/// <returns>Returns a text displayed as barcode, including checksum symbol.</returns>
		protected override string GetBarcodeText()
		{
			var upcaData = ExpandToUpca(data);
			// The check digit is computed on the expanded UPC-A form, not on the seven UPC-E
			// digits.
			var checksum = GetCheckSumSymbols(upcaData);
			string value = new string(checksum);
			return data + value;
		}
		/// <summary>
		/// Generate text required to encode.
		/// </summary>
		/// <returns>Returns a text to encode.</returns>
		protected override string GetBarcodeSymbols()
		{
			var start = startSymbol == (char)0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var stop = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			// The leading number-system digit is not encoded as bars; it only picks the parity
			// row.
			var retval = start + GetDataToEncode(data.Substring(1)) + stop;
			return retval;
		}

		/// <summary>
		/// Projects input data to another coding scheme.
		/// </summary>
		/// <param name="originalData">Input data.</param>
		/// <returns>Data after projection.</returns>
		protected override string GetDataToEncode(string originalData)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			var upcaData = ExpandToUpca(data);
			var checksum = GetCheckSumSymbols(upcaData);
			// The parity row is chosen from the check digit, and then from the number system.
			// Example: system 1 with check digit 3 uses row 13.
			var parityIndex = checksum[0] - '0';
			parityIndex = data[0] == '0' ? parityIndex : parityIndex + 10;
			var parity = parityPatterns[parityIndex];
			for (int i = 0; i < originalData.Length; i++)
			{
				var index = originalData[i] - '0';
				// Each digit is shifted by 0 or 16 to select its symbol set; originalData must be
				// no longer than six digits, the row length.
				stringBuilder.Append((char)(index + parity[i]));
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// The last of the seven digits decides where the zeros are inserted. Other characters
		/// leave the body empty and return only the first digit.
		/// </summary>
		private string ExpandToUpca(string upceData)
		{
			string zeros = "";
			if (upceData[6] == '0' ||
				upceData[6] == '1' ||
				upceData[6] == '2')
			{
				// Example: 0123450 expands to 0 + 12 + 0 + 0000 + 345 = 01200000345.
				zeros = upceData.Substring(1, 2) + upceData.Substring(6, 1) + "0000" + upceData.Substring(3, 3);
			}
			if (upceData[6] == '3')
			{
				zeros = upceData.Substring(1, 3) + "00000" + upceData.Substring(4, 2);
			}
			if (upceData[6] == '4')
			{
				zeros = upceData.Substring(1, 4) + "00000" + upceData.Substring(5, 1);
			}
			if (upceData[6] == '5' ||
				upceData[6] == '6' ||
				upceData[6] == '7' ||
				upceData[6] == '8' ||
				upceData[6] == '9')
			{
				// Example: 0123457 expands to 0 + 12345 + 0000 + 7 = 01234500007.
				zeros = upceData.Substring(1, 5) + "0000" + upceData.Substring(6, 1);
			}
			return upceData.Substring(0, 1) + zeros;
		}


		/// <summary>
		/// Determines whether data recieved from user is correct at UpcaBarcode class.
		/// </summary>
		/// <param name="rawData">
		/// Input data.
		/// </param>
		/// <returns>
		/// true if input date is correct; otherwise false.
		/// </returns>
		protected internal override bool ValidateData(string rawData)
		{
			bool retval = base.ValidateData(rawData);
			// The base checks run first, so rawData[0] is read only after the data has passed
			// them.
			if (retval
				&& (rawData[0] != '0' && rawData[0] != '1'))
			{
				retval = false;
			}
			return retval;
		}

		#endregion
	}
}
