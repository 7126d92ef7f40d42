/*
 * Helpers for drawing strings. They guess the script of a string, choose a PDF text rendering mode
 * from pen and brush, and shift and rotate an anchor point for alignment. They also break text
 * into lines that fit a width and choose which lines fit a height, together with the first
 * baseline.
 */
namespace Mivoza.Pdf.Pcl
{
  using System.Collections.Generic;

  using System.Text;

  using Mivoza.Pdf.Core;

  using Mivoza.Pdf.Graphics;
class TextLayoutHelper
	{
		/// <summary>
		/// Returns 0 when every char is at most 255 and 1 for other text. It returns 2 for Hangul
		/// (U+1100–11FF, U+3130–318F, U+AC00–D7A3), 3 for CJK ideographs (U+3400–9FFF) and 4 for
		/// kana (U+3040–30FF). Hangul and kana stop the scan but ideographs do not, so an ideograph
		/// followed by a kana yields 4.
		/// </summary>
		internal static int DetectScript (string text) {
			int script = 0;
			for (int i = 0; i < text.Length; i++) {
				if ((text [i] > 255) && (script == 0)) {
					script = 1;
				}

				if (((text [i] >= 4352) && (text [i] <= 4607)) || ((text [i] >= 12592) && (text [i] <= 12687)) || ((text [i] >= 44032) && (text [i] <= 55203))) {
					// Korea
					script = 2;
					break;
				}

				if ((text [i] >= 13312) && (text [i] <= 40959)) {
					// China
					script = 3;
				}

				if ((text [i] >= 12352) && (text [i] <= 12543)) {
					// Japanese
					script = 4;
					break;
				}

			}

			return script;
		}

		internal static int GetTextRenderingMode (PdfPen pen, PdfBrush brush) {
			// Values follow the PDF Tr operator: 0 fill, 1 stroke, 2 fill then stroke, and 3
			// invisible, used when neither pen nor brush has a color.
			int mode = 3;
			if (((pen != null) && (pen.Color != null)) && ((brush != null) && (brush.Color != null))) {
				mode = 2;
			} else if ((pen != null) && (pen.Color != null)) {
				mode = 1;
			} else if ((brush != null) && (brush.Color != null)) {
				mode = 0;
			}

			return mode;
		}

		internal static void ApplyAlignment (string text, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation) {
			double textWidth = font.GetTextWidth (text);
			ApplyAlignment (textWidth, font, horizontalAlign, verticalAlign, ref x, ref y, rotation);
		}

		/// <summary>
		/// Top shifts by the full scaled ascent and Middle by half of it; Center moves x back by
		/// half the text width and Right by all of it. For example, Center with width 100 and x 50
		/// gives a shifted x of 0 before rotation.
		/// </summary>
		internal static void ApplyAlignment (double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation) {
			double offsetX = 0;
			double offsetY = 0;
			if (verticalAlign == PdfStringVerticalAlign.Top) {
				offsetY = font.ScaledAscent;
			}

			if (verticalAlign == PdfStringVerticalAlign.Middle) {
				offsetY = (font.ScaledAscent / 2);
			}

			if (verticalAlign == PdfStringVerticalAlign.Bottom) {
				offsetY = 0;
			}

			if (horizontalAlign == PdfStringHorizontalAlign.Left) {
				offsetX = 0;
			}

			if (horizontalAlign == PdfStringHorizontalAlign.Center) {
				offsetX = (textWidth / 2);
			}

			if (horizontalAlign == PdfStringHorizontalAlign.Right) {
				offsetX = textWidth;
			}

			TranslateAndRotate (ref x, ref y, offsetX, offsetY, rotation);
		}

		/// <summary>
		/// The anchor and the shifted point go to RotatePoint together with the rotation, and its
		/// result is written back into x and y.
		/// </summary>
		internal static void TranslateAndRotate (ref double x, ref double y, double offsetX, double offsetY, double rotation) {
			double shiftedX = x - offsetX;
			double shiftedY = y + offsetY;
			ContentOperatorWriter.RotatePoint (x, y, shiftedX, shiftedY, rotation, out x, out y);
		}

		internal static List<string> BreakLines (string text, PdfFont font, PdfStringLayoutOptions layout) {
			List<string> lines = new List<string> ();
			int fittedLength = 0;
			double width;
			StringBuilder builder = new StringBuilder (text);
			// Tabs count as four spaces both when measuring and in the returned lines.
			builder.Replace ("\t", "    ");
			string remaining = builder.ToString ();
			while (true) {
				width = layout.Width;
				// The 0.01 tolerance lets a line whose width matches the limit up to rounding
				// still fit. A count of 0 ends the loop, so text of which nothing fits is dropped
				// and empty text gives an empty list; a negative count is used by its magnitude.
				fittedLength = font.GetFittedTextLength (remaining, width + 1.0E-02f, layout);
				if (fittedLength == 0) {
					break;
				}

				if (fittedLength < 0) {
					fittedLength = -fittedLength;
				}

				string line = remaining.Substring (0, fittedLength);
				lines.Add (line);
				if (fittedLength == remaining.Length) {
					break;
				}

				remaining = remaining.Substring (fittedLength);
			}

			return lines;
		}

		internal static List<string> FitLinesVertically (List<string> lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstBaseline) {
			// firstBaseline stays NaN if no branch sets it. A layout height of 0 or less means no
			// limit.
			firstBaseline = double.NaN;
			double lineHeight = appearance.Font.LineHeight;
			bool unlimitedHeight = layout.Height <= 0;
			List<string> result = new List<string> ();
			if (layout.VerticalAlign == PdfStringVerticalAlign.Top) {
				firstBaseline = appearance.Font.ScaledAscent;
				double usedHeight = 0;
				for (int i = 0; i < lines.Count; i++) {
					if (unlimitedHeight) {
						result.Add (lines [i]);
					} else {
						// The tolerance keeps a last line whose bottom only just passes the limit.
						// As with the other alignments, the first line needs only its ascent inside
						// the box.
						double needed = i == 0 ? appearance.Font.ScaledAscent : lineHeight;
						if (((usedHeight + needed) - layout.Height) > 1.0E-03) {
							i = lines.Count;
							continue;
						}

						result.Add (lines [i]);
						usedHeight = usedHeight + lineHeight;
						if (i > 0) {
							lineHeight = appearance.Font.LineHeight + layout.LineSpacingAdjustment;
						}

					}

				}

			}

			if (layout.VerticalAlign == PdfStringVerticalAlign.Middle) {
				// Centres the block: the ascent for the first line plus one adjusted line height
				// for each later line. With height 30, ascent 8, line height 10, no adjustment and
				// three lines, the total is 28 and y starts at 1. The checks give 9, 19 and 29,
				// all within 30.
				double totalHeight = appearance.Font.ScaledAscent + ((lines.Count - 1) * (lineHeight + layout.LineSpacingAdjustment));
				double y = (layout.Height - totalHeight) / 2;
				double step = lineHeight;
				for (int i = 0; i < lines.Count; i++) {
					if (i == 0) {
						step = appearance.Font.ScaledAscent;
					} else {
						step = lineHeight;
					}

					if (unlimitedHeight) {
						if (double.IsNaN (firstBaseline)) {
							firstBaseline = y + appearance.Font.ScaledAscent;
						}

						result.Add (lines [i]);
					} else {
						// A line whose slot would end above the ascent is skipped but still
						// advances y, so a box too short for its text loses lines at both ends.
						if ((y + lineHeight) > appearance.Font.ScaledAscent) {
							if (double.IsNaN (firstBaseline)) {
								firstBaseline = y + appearance.Font.ScaledAscent;
							}

							if ((y + step) > layout.Height) {
								i = lines.Count;
								continue;
							}

							result.Add (lines [i]);
						}

						y = y + step;
						if (i > 0) {
							lineHeight = appearance.Font.LineHeight + layout.LineSpacingAdjustment;
						}

					}

				}

			}

			if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom) {
				// Lines are placed from the bottom up and inserted at the front to keep their
				// order. A line is kept while its baseline leaves room for the ascent above 0, and
				// firstBaseline ends as the baseline of the topmost kept line.
				double y = layout.Height;
				for (int i = lines.Count - 1; i >= 0; i--) {
					if (unlimitedHeight) {
						if (i == 0) {
							firstBaseline = y;
						}

						result.Insert (0, lines [i]);
						y = y - lineHeight;
					} else {
						if ((y - appearance.Font.ScaledAscent) > 0) {
							result.Insert (0, lines [i]);
							y = y - lineHeight;
							if (i == 0) {
								firstBaseline = y + lineHeight;
							}

						} else {
							firstBaseline = y + lineHeight;
							i = -1;
							continue;
						}

						if (i > 0) {
							lineHeight = appearance.Font.LineHeight + layout.LineSpacingAdjustment;
						}

					}

				}

			}

			return result;
		}

		/// <summary>
		/// A null string counts as zero.
		/// </summary>
		internal static int CountChar (string text, char character) {
			int count = 0;
			if (text != null) {
				for (int i = 0; i < text.Length; i++) {
					if (text [i] == character) {
						count++;
					}
				}

			}

			return count;
		}
	}
}
