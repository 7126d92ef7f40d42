using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents Code32 barcode generator. Code32 encodes 8 digits and uses modulo 10 check.
	/// </summary>
	public class PdfCode32Barcode : PdfCode39Barcode
	{
		/// <summary>
		/// These are 32 characters, one per base-32 value. Their order must match the values given
		/// to the BarcodeSymbol entries in Initialize.
		/// </summary>
		private string symbolAlphabet = ("0123456789BCDFGHJKLMNPQRSTUVWXYZ");

		/// <summary>
		/// Initializes a new instance of the <see cref="Mivoza.Pdf.Graphics.PdfCode32Barcode" /> class.
		/// </summary>
		public PdfCode32Barcode ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Mivoza.Pdf.Graphics.PdfCode32Barcode" /> class with specified data.
		/// </summary>
		/// <param name="data">Barcode's data.</param>
		public PdfCode32Barcode (string data)
		{
			Data = data;
		}

		/// <summary>
		/// Initializes instance of barcode.
		/// </summary>
		protected override void Initialize ()
		{
			startSymbol = '*';
			stopSymbol = '*';
			// The width patterns below use only 1 and 3, which matches this ratio.
			wideToNarrowRatio = 3.0;

			allowedSymbols = "0123456789";
			requiredLength = new int[1]
			{ 8 };
			showCheckSum = true;

			symbolTable ['0'] = new BarcodeSymbol ('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
			symbolTable ['1'] = new BarcodeSymbol ('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
			symbolTable ['2'] = new BarcodeSymbol ('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
			symbolTable ['3'] = new BarcodeSymbol ('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
			symbolTable ['4'] = new BarcodeSymbol ('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
			symbolTable ['5'] = new BarcodeSymbol ('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
			symbolTable ['6'] = new BarcodeSymbol ('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
			symbolTable ['7'] = new BarcodeSymbol ('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
			symbolTable ['8'] = new BarcodeSymbol ('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
			symbolTable ['9'] = new BarcodeSymbol ('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
			symbolTable ['B'] = new BarcodeSymbol ('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
			symbolTable ['C'] = new BarcodeSymbol ('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
			symbolTable ['D'] = new BarcodeSymbol ('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
			symbolTable ['F'] = new BarcodeSymbol ('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
			symbolTable ['G'] = new BarcodeSymbol ('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
			symbolTable ['H'] = new BarcodeSymbol ('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
			symbolTable ['J'] = new BarcodeSymbol ('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
			symbolTable ['K'] = new BarcodeSymbol ('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
			symbolTable ['L'] = new BarcodeSymbol ('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
			symbolTable ['M'] = new BarcodeSymbol ('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
			symbolTable ['N'] = new BarcodeSymbol ('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
			symbolTable ['P'] = new BarcodeSymbol ('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
			symbolTable ['Q'] = new BarcodeSymbol ('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
			symbolTable ['R'] = new BarcodeSymbol ('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
			symbolTable ['S'] = new BarcodeSymbol ('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
			symbolTable ['T'] = new BarcodeSymbol ('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
			symbolTable ['U'] = new BarcodeSymbol ('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
			symbolTable ['V'] = new BarcodeSymbol ('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
			symbolTable ['W'] = new BarcodeSymbol ('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
			symbolTable ['X'] = new BarcodeSymbol ('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
			symbolTable ['Y'] = new BarcodeSymbol ('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
			symbolTable ['Z'] = new BarcodeSymbol ('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
			// The start/stop symbol '*' is only used as a frame and is never produced by the
			// base-32 conversion.
			symbolTable ['*'] = new BarcodeSymbol ('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
		}

		/// <summary>
		/// Gets values for barcode checksum calculations.
		/// </summary>
		/// <returns>The check sum symbols.</returns>
		protected internal override char[] GetCheckSumSymbols ()
		{
			// Digits in even positions (second, fourth, and so on) are doubled. Their tens and
			// units are then summed together with the odd-position digits. For "12345678" the
			// doubled digits give 4, 8, 12, 16, whose digit sum is 22. The odd digits sum to 16,
			// so the check digit is (22 + 16) % 10 = 8. This reads eight characters from data, so
			// it relies on the required length of 8 and on digits only.
			int d1 = data [0] - '0';
			int d2 = 2 * (data [1] - '0');
			int d3 = data [2] - '0';
			int d4 = 2 * (data [3] - '0');
			int d5 = data [4] - '0';
			int d6 = 2 * (data [5] - '0');
			int d7 = data [6] - '0';
			int d8 = 2 * (data [7] - '0');
			int d9 = d2 / 10 + d4 / 10 + d6 / 10 + d8 / 10 + d2 % 10 + d4 % 10 + d6 % 10 + d8 % 10;
			int d10 = d1 + d3 + d5 + d7;
			// The result is always 0..9, so adding 48 ('0') yields a single digit character.
			int checksum = (d9 + d10) % 10;
			return new char[1] { (char)(checksum + 48) };
		}

		/// <summary>
		/// Creates symbol for encoding including checksum.
		/// </summary>
		/// <returns>The symbols to encode.</returns>
		protected override string GetBarcodeSymbols ()
		{
			// The start and stop symbols wrap the converted base-32 text, not the raw digits.
			string start = startSymbol == 0 || !showStartStopCharacters ? "" : new string (startSymbol, 1);

			string stop = stopSymbol == 0 || !showStartStopCharacters ? "" : new string (stopSymbol, 1);

			char[] chSum = null;
			string chSumString = "";
			chSum = GetCheckSumSymbols ();
			if (chSum != null)
			{
				for (int i = 0; i < chSum.Length; i++)
				{
					chSumString = chSumString + chSum [i];
				}
			}

			// The check digit is appended before conversion, so the base-32 value covers nine
			// digits.
			string dataString = start + GetDataToEncode (data + chSumString) + stop;

			return dataString;
		}

		/// <summary>
		/// Returns the string, which has to be encoded.
		/// </summary>
		/// <param name="originalData">The original data.</param>
		/// <returns>
		/// Encoded data.
		/// </returns>
		protected override string GetDataToEncode (string originalData)
		{
			System.Text.StringBuilder convertedString = new System.Text.StringBuilder ();
			// The input is at most nine digits (999,999,999), which fits in int. Six base-32
			// symbols are enough, since 32^6 is greater than that.
			int dData = int.Parse (originalData);
			// An all-zero input skips the loop, so the result is only the zero padding.
			while (dData != 0)
			{
				// The remainder 0..31 indexes symbolAlphabet. Each of its characters must have an
				// entry in symbolTable.
				int rem = dData % 32;
				dData = dData / 32;
				// Inserting at the front turns least-significant-first remainders into the
				// most-significant-first order.
				convertedString.Insert (0, symbolAlphabet [rem].ToString ());
			}
			return convertedString.ToString ().PadLeft (6, '0');
		}

		/// <summary>
		/// Returns the string, which will be shown at the bottom of the barcode.
		/// </summary>
		/// <returns>The barcode text.</returns>
		protected override string GetBarcodeText ()
		{
			// The prefix is added to the text only. It is not encoded in the bars.
			return "A" + base.GetBarcodeText ();
		}
	}
}
