using System;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
	using System;
	using System.Collections.Generic;
	using Mivoza.Pdf.Pcl;
	using Mivoza.Pdf.Actions;

	/// <summary>
	/// Represents a formatted text block.
	/// </summary>
	public class PdfFormattedTextBlock : PdfFormattedBlock
	{
		private double renderWidth;
		/// <summary>
		/// Specify text string.
		/// </summary>
		protected string text;
		private PdfFont font;
		private PdfBrush textColor;
		private PdfBrush backgroundColor;
		private double backgroundBaselineOffset;
		private PdfAction action;
		private List<PdfFormattedTextBlock> superscript;
		private List<PdfFormattedTextBlock> subscript;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedTextBlock"/> class.
		/// </summary>
		public PdfFormattedTextBlock() : this("")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedTextBlock"/> class.
		/// </summary>
		/// <param name="text">The text string.</param>
		public PdfFormattedTextBlock(string text)
		{
			// A null text is stored as an empty string, so Text and HasSpaces never see null.
			this.text = text != null ? text : "";
			font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			textColor = new PdfBrush(PdfRgbColor.Black);
			superscript = new List<PdfFormattedTextBlock>();
			subscript = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedTextBlock"/> class.
		/// </summary>
		/// <param name="text">The text string.</param>
		/// <param name="font">The font.</param>
		public PdfFormattedTextBlock(string text, PdfFont font)
		{
			this.text = text != null ? text : "";
			this.font = font;
			textColor = new PdfBrush(PdfRgbColor.Black);
			superscript = new List<PdfFormattedTextBlock>();
			subscript = new List<PdfFormattedTextBlock>();
		}

		internal PdfFormattedTextBlock(PdfFormattedTextBlock source)
		{
			text = source.Text;
			font = source.Font;
			textColor = source.TextColor;
			backgroundColor = source.BackgroundColor;
			backgroundBaselineOffset = source.backgroundBaselineOffset;
			action = source.Action;

			superscript = new List<PdfFormattedTextBlock>();
			superscript.AddRange(source.Superscript);

			subscript = new List<PdfFormattedTextBlock>();
			subscript.AddRange(source.Subscript);
		}

		internal override double LineHeight
		{
			get
			{
				if (font == null)
				{
					return 0;
				}

				return font.LineHeight;
			}
		}

		internal override double Ascent
		{
			get
			{
				if (font == null)
				{
					return 0;
				}

				return font.ScaledAscent;
			}
		}

		internal override double Width
		{
			get
			{
				double measuredWidth = 0;
				if (font != null && text != null)
				{
					measuredWidth = font.GetTextWidth(text);
				}
				// Superscripts and subscripts sit over the same horizontal span, so only the wider
				// of the two groups adds to the width.
				measuredWidth += Math.Max(SuperscriptWidth, SubscriptWidth);
				return measuredWidth;
			}
		}

		internal double SuperscriptWidth
		{
			get
			{
				double totalSuperscriptWidth = 0;

				for (int i = 0; i < superscript.Count; i++)
				{
					totalSuperscriptWidth += superscript[i].Width;
				}

				return totalSuperscriptWidth;
			}
		}

		internal double SuperscriptBaseline
		{
			get
			{
				double maxSuperscriptHeight = 0;

				for (int i = 0; i < superscript.Count; i++)
				{
					maxSuperscriptHeight = Math.Max(superscript[i].Ascent, maxSuperscriptHeight);
				}

				// The superscript baseline is raised by 0.65 of the tallest superscript height,
				// measured from this block's height value.
				return Ascent - 0.65 * maxSuperscriptHeight;
			}
		}

		internal double SubscriptWidth
		{
			get
			{
				double totalSubscriptWidth = 0;

				for (int i = 0; i < subscript.Count; i++)
				{
					totalSubscriptWidth += subscript[i].Width;
				}

				return totalSubscriptWidth;
			}
		}

		internal double SubscriptBaseline
		{
			get
			{
				double maxSubscriptHeight = 0;

				for (int i = 0; i < subscript.Count; i++)
				{
					maxSubscriptHeight = Math.Max(subscript[i].Ascent, maxSubscriptHeight);
				}

				// The subscript baseline is lowered by 0.3 of the tallest subscript height. For
				// example, a height of 10 gives -3.
				return -0.3 * maxSubscriptHeight;
			}
		}

		internal override double RenderWidth
		{
			get
			{
				return renderWidth;
			}
			set
			{
				renderWidth = value;
			}
		}

		/// <summary>
		/// True if the text contains a plain space. Justification widens only such blocks.
		/// </summary>
		internal override bool HasSpaces
		{
			get
			{
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == ' ')
					{
						return true;
					}
				}
				return false;
			}
		}

		#region PublicProperties

		/// <summary>
		/// Gets or sets the text string.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value != null ? value : "";
			}
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return font;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Font");
				}

				font = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		public PdfBrush TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color of the text.
		/// </summary>
		public PdfBrush BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				backgroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the baseline offset of the background.
		/// </summary>
		public double BackgroundBaselineOffset
		{
			get
			{
				return backgroundBaselineOffset;
			}
			set
			{
				backgroundBaselineOffset = value;
			}
		}

		/// <summary>
		/// Gets or sets an optional action to be performed when the link annotation is activated.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
			}
		}

		/// <summary>
		/// Gets a collection of superscript characters (small characters rendered above the base line), associated with the current text block.
		/// </summary>
		public List<PdfFormattedTextBlock> Superscript
		{
			get
			{
				return superscript;
			}
		}

		/// <summary>
		/// Gets a collection of subscript characters (small characters rendered below the base line), associated with the current string.
		/// </summary>
		public List<PdfFormattedTextBlock> Subscript
		{
			get
			{
				return subscript;
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return text;
		}

		#endregion

		#region InternalMethods

		internal virtual PdfFormattedTextBlock CreatePiece(int startIndex, int length)
		{
			// The piece keeps the font, colours and action of this block, but has no superscripts
			// or subscripts of its own.
			PdfFormattedTextBlock textBlock = new PdfFormattedTextBlock(this);
			textBlock.Text = Text.Substring(startIndex, length);
			textBlock.Superscript.Clear();
			textBlock.Subscript.Clear();
			return textBlock;
		}

		/// <summary>
		/// Splits the text into word pieces. Each piece keeps the spaces that follow it, and a
		/// newline stays attached to the piece it ends, which the wrapper relies on for hard
		/// breaks. Carriage returns are removed and tabs become four spaces.
		/// </summary>
		internal List<PdfFormattedTextBlock> SplitIntoWords()
		{
			List<PdfFormattedTextBlock> splittedTexts = new List<PdfFormattedTextBlock>();

			PdfFormattedTextBlock block = null;

			int carretIndex = 0;
			int indexOf = -1;

			string newText = text.Replace("\r", "");
			newText = newText.Replace("\t", "    ");

			PdfFormattedTextBlock textBlock = CreatePiece(0, Text.Length);
			textBlock.Text = newText;

			char[] splitChars = new char[] { ' ', '\n' };

			// The loop ends when the text left has no space or newline. The remaining tail is then
			// emitted as the last piece.
			while (carretIndex != indexOf)
			{
				indexOf = newText.IndexOfAny(splitChars, carretIndex);

				if (indexOf == -1)
				{
					block = textBlock.CreatePiece(carretIndex, newText.Length - carretIndex);
					indexOf = carretIndex;
				}
				else
				{
					// Runs of spaces stay with the preceding word. The index steps back one unless
					// the run ends in a newline, so that the newline stays in this piece.
					while (indexOf < newText.Length && newText[indexOf] == ' ')
					{
						indexOf++;
					}

					if (indexOf >= newText.Length || newText[indexOf] != '\n')
					{
						indexOf--;
					}

					block = textBlock.CreatePiece(carretIndex, indexOf - carretIndex + 1);
					carretIndex = indexOf + 1;
				}

				splittedTexts.Add(block);
			}

			// Superscripts and subscripts go only to the last piece, so they are drawn after the
			// final word.
			if (splittedTexts.Count > 0)
			{
				splittedTexts[splittedTexts.Count - 1].Superscript.AddRange(superscript);
				splittedTexts[splittedTexts.Count - 1].Subscript.AddRange(subscript);
			}

			return splittedTexts;
		}
		#endregion

		internal override bool CanMerge(PdfFormattedBlock other)
		{
			bool canMakeMerge = false;

			PdfFormattedTextBlock block2 = other as PdfFormattedTextBlock;

			if (block2 != null)
			{
				// Blocks merge only when they share the same font, brush and action instances,
				// because these are reference comparisons.
				canMakeMerge = font == block2.Font &&
							 textColor == block2.TextColor &&
							 backgroundColor == block2.BackgroundColor &&
							 action == block2.Action;

				canMakeMerge = canMakeMerge && superscript.Count == 0 &&
												subscript.Count == 0 &&
												block2.superscript.Count == 0 &&
												block2.superscript.Count == 0;
			}

			// FormattedTabBlock blocks are never merged.
			if (other is FormattedTabBlock)
			{
				canMakeMerge = false;
			}

			return canMakeMerge;
		}

		internal override void Merge(PdfFormattedBlock other)
		{
			PdfFormattedTextBlock block2 = other as PdfFormattedTextBlock;

			if (block2 != null)
			{
				text += block2.Text;
				superscript.AddRange(block2.superscript);
				subscript.AddRange(block2.subscript);
			}
		}
	}
}
