/*
 * Represents a run of text drawn on the page: the fragment is fixed at construction, while the
 * text state values, text matrix and font details are filled in through internal setters. ToString
 * falls back to an empty string when there is no fragment.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.Content
{
	public class PdfTextVisualObject
        : PdfVisualObject
    {
		internal PdfTextVisualObject(PdfTextFragment textFragment)
		{
			this.textFragment = textFragment;
			type = PdfVisualObjectType.Text;
		}

		private PdfTextFragment textFragment;
		/// <summary>
		/// Text state values recorded for the fragment; they are stored as given, with no range
		/// checks.
		/// </summary>
		private PdfTextRenderingMode renderingMode;
		private double characterSpacing;
		private double wordSpacing;
		private double horizontalScaling;
		private double textLeading;
		private double textRise;
		/// <summary>
		/// Text matrix for the fragment, kept apart from the CTM held by the base class.
		/// </summary>
		private PdfMatrix textMatrix;
		/// <summary>
		/// Internal only, so callers outside the library cannot see the font resource name or its
		/// dictionary.
		/// </summary>
		private string fontId;
		private PdfCosDictionary fontDictionary;

		public PdfTextFragment TextFragment
		{
			get { return textFragment; }
		}

		public PdfTextRenderingMode RenderingMode
		{
			get { return renderingMode; }

			internal set { renderingMode = value; }
		}

		public double CharacterSpacing
		{
			get { return characterSpacing; }

			internal set { characterSpacing = value; }
		}

		public double WordSpacing
		{
			get { return wordSpacing; }

			internal set { wordSpacing = value; }
		}

		public double HorizontalScaling
		{
			get { return horizontalScaling; }

			internal set { horizontalScaling = value; }
		}

		public double TextLeading
		{
			get { return textLeading; }

			internal set { textLeading = value; }
		}

		public double TextRise
		{
			get { return textRise; }

			internal set { textRise = value; }
		}

		public PdfMatrix TextMatrix
		{
			get { return textMatrix; }

			internal set { textMatrix = value; }
		}

		internal string FontId
		{
			get { return fontId; }

			set { fontId = value; }
		}

		internal PdfCosDictionary FontDictionary
		{
			get { return fontDictionary; }

			set { fontDictionary = value; }
		}

		public override string ToString()
		{
		    if (textFragment == null)
			{
				return "";
			}

		    return textFragment.ToString();
		}
	}
}
