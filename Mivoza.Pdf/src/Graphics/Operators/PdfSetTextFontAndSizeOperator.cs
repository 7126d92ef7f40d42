/*
 * Models the text font and size operator. Write emits the font resource name, the size and the
 * operator. When a different PdfFont has been assigned through Font and a context is present, it
 * also places that font's dictionary under the same name in the Font resources, creating the
 * Resources and Font dictionaries if they are missing.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'Tf' set text font and size operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetTextFontAndSizeOperator : PdfContentStreamOperator
	{
		#region Private fields
		private PdfCosName fontName;
		private double size;
		/// <summary>
		/// Raised only by the Font setter, never by the internal constructor. Write does not reset
		/// it, so every later Write repeats the registration.
		/// </summary>
		private bool fontChanged;
		private PdfFont font;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetTextFontAndSizeOperator() : base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fontID">Font ID.</param>
		/// <param name="fontSize">Font size.</param>
		public PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize) : base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
			fontName = fontID;
			size = fontSize;
		}

		internal PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize, PdfFont pdfFont) : this(fontID, fontSize)
		{
			font = pdfFont;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Font ID.
		/// </summary>
		public PdfCosName FontID
		{
			get
			{
				return fontName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("FontID");
				}
				fontName = value;
			}
		}

		/// <summary>
		/// Font size.
		/// </summary>
		public double FontSize
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		/// <summary>
		/// Gets or sets PDF font.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return font;
			}
			set
			{
				fontChanged = value != font;
				font = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			if (fontName != null)
			{
				PdfTokenWriter.WriteText(stream, fontName.Value);
				stream.WriteByte((byte)' ');
				// Size is written whether or not it has been set, so the default constructor
				// followed by setting only FontID writes a size of 0.
				PdfTokenWriter.WriteNumbers(stream, new double[] { size });
				base.Write(stream);

				if (fontChanged && font != null && Context != null)
				{
					// A Resources entry that is absent or not a dictionary is replaced by a new
					// empty dictionary.
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources == null)
					{
						resources = new PdfCosDictionary();
						Context.ContentStreamContainer[PdfNames.Resources] = resources;
					}

					PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
					if (fonts == null)
					{
						fonts = new PdfCosDictionary();
						resources[PdfNames.Font] = fonts;
					}

					fonts[fontName] = font.FontDictionary;
				}
			}
		}
		#endregion
	}
}
