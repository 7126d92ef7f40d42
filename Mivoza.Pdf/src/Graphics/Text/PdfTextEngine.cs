/*
 * Turns strings into measurements and wrapped lines for a given font, with every method static.
 * WrapString, GetStringHeight and GetStringInBox all get their lines from
 * TextLayoutHelper.BreakLines, using a PdfStringLayoutOptions that carries the width and the
 * long-word flag. They differ in how they use those lines: WrapString measures each line,
 * GetStringHeight counts them, and GetStringInBox keeps only as many as fit in a height. No state
 * is kept between calls.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics.Text
{
    /// <summary>
    /// Represents an object that handles layout of the texts.
    /// </summary>
    public class PdfTextEngine
    {
        /// <summary>
        /// The constructor is internal and there are no instance members, so callers use only the
        /// static methods.
        /// </summary>
        internal PdfTextEngine() { }

        /// <summary>
        /// Width is the font's width for the whole string, and height is always one LineHeight,
        /// even if the string holds line breaks.
        /// </summary>
        public static PdfSize MeasureString(string s, PdfFont font)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s cannot be null.");
            }

            if (font == null)
            {
                throw new ArgumentNullException("font cannot be null.");
            }

            PdfSize size = new PdfSize();
            size.Width = font.GetTextWidth(s);
            size.Height = font.LineHeight;
            return size;
        }

        /// <summary>
        /// Same as the four-argument overload with forceLongWordsWrap set to false.
        /// </summary>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
        {
            return WrapString(s, font, width, false);
        }

        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s cannot be null.");
            }

            if (font == null)
            {
                throw new ArgumentNullException("font cannot be null.");
            }

            // A zero or negative width leaves no room to break against, so it is rejected before
            // layout starts.
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
            }

            List<PdfTextLine> lines = new List<PdfTextLine>();
            PdfStringLayoutOptions options = new PdfStringLayoutOptions();
            options.Width = width;
            options.ForceLongWordsWrap = forceLongWordsWrap;
            List<string> lineStrings = TextLayoutHelper.BreakLines(s, font, options);
            for (int i = 0; i < lineStrings.Count; i++)
            {
                var lineText = lineStrings[i];
                // Trailing spaces, tabs and line breaks are cut before measuring, so a line's
                // width covers only visible text; the leading whitespace stays.
                var textToDraw = lineText.TrimEnd(new char[] { ' ', '\r', '\n', '\t' });
                // Every rectangle starts at 0,0 and is one LineHeight tall, so callers must place
                // lines themselves, for example by adding index times LineHeight to the vertical
                // position.
                PdfTextLine line = new PdfTextLine(
                    textToDraw, new PdfVisualRectangle(0, 0, font.GetTextWidth(textToDraw), font.LineHeight));
                lines.Add(line);
            }

            return new PdfTextLineCollection(lines);
        }

        public static double GetStringHeight(string s, PdfFont font, double width)
        {
            return GetStringHeight(s, font, width, false);
        }

        /// <summary>
        /// Argument checks come from WrapString. For example, 3 wrapped lines with a LineHeight of
        /// 12 give 36.
        /// </summary>
        public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            PdfTextLineCollection lines = WrapString(s, font, width, forceLongWordsWrap);
            return lines.Count * font.LineHeight;
        }

        public static string GetStringInBox(string s, PdfFont font, double width, double height)
        {
            return GetStringInBox(s, font, width, height, false);
        }

        /// <summary>
        /// Unlike WrapString, the lines are joined without trimming, so any whitespace or line
        /// breaks that BreakLines left on them stay in the result.
        /// </summary>
        public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s cannot be null.");
            }

            if (font == null)
            {
                throw new ArgumentNullException("font cannot be null.");
            }

            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
            }

            PdfStringLayoutOptions options = new PdfStringLayoutOptions();
            options.Width = width;
            options.ForceLongWordsWrap = forceLongWordsWrap;
            List<string> lines = TextLayoutHelper.BreakLines(s, font, options);
            // The number of whole lines that fit is height divided by LineHeight, truncated. For
            // example, height 30 with LineHeight 12 keeps 2 lines. A height below one line, or a
            // negative one, keeps none, and the method returns an empty string.
            int count = Math.Min((int)(height / font.LineHeight), lines.Count);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < count; i++)
            {
                builder.Append(lines[i]);
            }

            return builder.ToString();
        }
    }
}
