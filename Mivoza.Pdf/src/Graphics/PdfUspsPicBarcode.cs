using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
using System;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the USPS/PIC barcode.
	/// </summary>
	public class PdfUspsPicBarcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfUspsPicBarcode class.
		/// </summary>
		public PdfUspsPicBarcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfUspsPicBarcode class.
		/// </summary>
		/// <param name="data">
		/// The barcode data.
		/// </param>
		public PdfUspsPicBarcode(string data)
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
			requiredLength = new int[] { 21, 29 };
			showCheckSum = true;
			enableCheckSum = true;
		}

		/// <summary>
		/// Generates an output text based on data stored at a barcode.
		/// </summary>
		/// <returns>Returns a text displayed as barcode, including checksum symbol if required.</returns>
		protected override string GetBarcodeText()
		{
			var dataSource = GetDataForChecksum();
			// A "91" prefix or a short number shows the number in 4-digit groups; any other
			// prefix uses a 3-digit group first and needs at least 28 characters.
			if (dataSource.StartsWith("91") || dataSource.Length < 28)
			{
				return dataSource.Substring(0, 4) + " " + dataSource.Substring(4, 4) + " " + dataSource.Substring(8, 4) + " " +
					   dataSource.Substring(12, 4) + " " + dataSource.Substring(16, 4) + " " + dataSource.Substring(20);
			}
			else
			{
				return dataSource.Substring(0, 3) + " " + dataSource.Substring(3, 5) + " " + dataSource.Substring(8, 4) + " " +
					   dataSource.Substring(12, 4) + " " + dataSource.Substring(16, 4) + " " + dataSource.Substring(20, 4) + " " +
					   dataSource.Substring(24, 4) + " " + dataSource.Substring(28);
			}
		}

		/// <summary>
		/// Gets a value providing data for checksum value.
		/// </summary>
		protected internal override string GetDataForChecksum()
		{
			var dataSource = data;
			// With a "420" prefix, the first eight characters are left out of the check digit but
			// kept in the data.
			if (dataSource.StartsWith("420"))
			{
				dataSource = dataSource.Substring(8);
			}

			int processed = 0, odd = 0;
			for (int i = 0; i < dataSource.Length; i++)
			{
				// Weights 3 and 1 count from the left of the checked part, starting with 3.
				if (i % 2 == 0)
				{
					odd += 3 * (dataSource[i] - '0');
				}
				else
				{
					processed += dataSource[i] - '0';
				}
			}

			var checksum = (processed + odd) % 10;
			// The outer % 10 turns a result of 10 into 0. Example: "12" gives 3+2 = 5, so the
			// check digit is 5.
			checksum = (10 - checksum) % 10;
			// The full data, including any leading "420" part, is returned with the check digit
			// added.
			return data + (char)(checksum + '0');
		}

		/// <summary>
		/// Generate text required to encode.
		/// </summary>
		/// <returns>Returns a text to encode.</returns>
		protected override string GetBarcodeSymbols()
		{
			var start = startSymbol == (char)0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var stop = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			var function1 = new string('ð', 1);
			var checksum = GetCheckSumSymbols();
			var value = GetDataForChecksum();
			// The computed check digit is encoded first, then the checksum symbol from the base
			// class.
			value = start + function1 + GetDataToEncode(value) + checksum[0] + stop;

			return value;
		}
	}
}
