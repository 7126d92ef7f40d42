using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the USPS-FIM barcode, a barcode symbol used for USPS Facing Identification Marking.
	/// </summary>
	public class PdfUspsFimBarcode : Pdf1DBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfUspsFimBarcode class.
		/// </summary>
		public PdfUspsFimBarcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfUspsFimBarcode class with the specified barcode data.
		/// </summary>
		/// <param name="data">The barcode data.</param>
		public PdfUspsFimBarcode(string data)
			: base(data)
		{
		}
		/// <summary>
		/// Method used to intialize the barcode. Called in the class constructors.
		/// </summary>
		protected override void Initialize()
		{
			// The base Initialize is not called, so every setting this barcode needs is set here.
			startSymbol = (char)0;
			stopSymbol = (char)0;
			enableCheckSum = false;
			showCheckSum = false;
			allowedSymbols = "ABCD";
			intercharacterGapSize = 0;
			// Exactly one letter, A to D, is encoded; there are no start, stop or check symbols.
			requiredLength = new int[] { 1 };
			barcodeTextPosition = PdfBarcodeTextPosition.None;

			// Patterns have different lengths, so the width depends on which letter is chosen.
			symbolTable['A'] = new BarcodeSymbol('A', 0, new byte[] { 1, 1, 1, 5, 1, 5, 1, 1, 1 });
			symbolTable['B'] = new BarcodeSymbol('B', 1, new byte[] { 1, 3, 1, 1, 1, 3, 1, 1, 1, 3, 1 });
			symbolTable['C'] = new BarcodeSymbol('C', 2, new byte[] { 1, 1, 1, 3, 1, 3, 1, 3, 1, 1, 1 });
			symbolTable['D'] = new BarcodeSymbol('D', 3, new byte[] { 1, 1, 1, 1, 1, 3, 1, 3, 1, 1, 1, 1, 1 });
		}

		#endregion
	}
}
