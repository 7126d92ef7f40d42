/*
 * Holds one wrapped line of text together with its measured rectangle. PdfTextEngine.WrapString
 * creates these objects, and only code inside the library can change them.
 */
namespace Mivoza.Pdf.Graphics.Text
{
    /// <summary>
    /// Represents a text line.
    /// </summary>
    public class PdfTextLine
    {
        /// <summary>
        /// Internal, so lines are only created by the layout code that measures them.
        /// </summary>
        internal PdfTextLine(string text, PdfVisualRectangle rectangle)
        {
            this.text = text;
            this.rectangle = rectangle;
        }

        string text;
        PdfVisualRectangle rectangle;

        public string Text
        {
            get
            {
                return text;
            }

            internal set
            {
                text = value;
            }
        }

        public PdfVisualRectangle Rectangle
        {
            get
            {
                return rectangle;
            }
            internal set
            {
                rectangle = value;
            }
        }
    }
}
