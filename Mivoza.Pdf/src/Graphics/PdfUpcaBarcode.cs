using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the UPC-A barcode, a United Parcel Service barcode.
	/// </summary>
	public class PdfUpcaBarcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfUpcaBarcode class.
		/// </summary>
		public PdfUpcaBarcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfUpcaBarcode class with the specified barcode data.
		/// </summary>
		/// <param name="data">The barcode data.</param>
		public PdfUpcaBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Method used to intialize the barcode. Called in the class constructors.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			separateCheckDigit = true;
			splitData = true;
			// Eleven digits are required; the base class check digit makes twelve.
			requiredLength = new int[] { 11 };
			// Six symbols are encoded per half, but only five are shown; this matches the leading
			// zero added before encoding.
			groupEncodeCount = 6;
			groupDisplayCount = 5;
		}
		/// <summary>
		/// Generates an output text based on data stored at a barcode.
		/// </summary>
		/// <returns>Returns a text displayed as barcode, including checksum symbol if required.</returns>
		protected override string GetBarcodeText()
		{
			char[] checkSumSymbols = null;
			var checksum = "";
			if (enableCheckSum)
			{
				checkSumSymbols = GetCheckSumSymbols();
				// This assumes GetCheckSumSymbols returns a non-null array whenever checksums are
				// on.
				checksum += checkSumSymbols[0];
			}

			return data + checksum;
		}
		/// <summary>
		/// Generate text required to encode.
		/// </summary>
		/// <returns>Returns a text to encode.</returns>
		protected override string GetBarcodeSymbols()
		{
			var start = startSymbol == (char)0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var stop = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			var value = GetBarcodeText();
			// A leading "0" is added so the data has the thirteen-symbol form that the base
			// encoding expects.
			var retval = start + GetDataToEncode("0" + value) + stop;
			return retval;
		}
	}
}
