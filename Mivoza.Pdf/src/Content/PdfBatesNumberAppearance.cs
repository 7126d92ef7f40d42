using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Specifies appearence of bates number.
    /// </summary>
    public class PdfBatesNumberAppearance
    {
        #region Private

        private PdfFont font;

        private PdfBrush brush;

        private PdfPoint location;

        private PdfStringHorizontalAlign horizontalAlign;

        private PdfStringVerticalAlign verticalAlign;

        #endregion

        #region PdfBatesNumberAppearance()

        public PdfBatesNumberAppearance()
        {
            // The default is Helvetica at 8 points, drawn with a default RGB color at the origin.
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
            brush = new PdfBrush(new PdfRgbColor());
            location = new PdfPoint(0, 0);
        }

        #endregion

        #region Font

        /// <summary>
        /// Gets or sets the font of the bates number.
        /// </summary>
        public PdfFont Font
        {
            get { return font; }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Font");
                }

                font = value;
            }
        }
        #endregion
        #region Brush

        /// <summary>
        /// Gets or sets a brush of the bates number.
        /// </summary>
        public PdfBrush Brush
        {
            get { return brush; }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Brush");
                }

                brush = value;
            }
        }
        #endregion
        #region Location

        /// <summary>
        /// Gets or sets coordinates of bates number location
        /// </summary>
        public PdfPoint Location
        {
            get { return location; }
            set
            {
                // The null check only applies if PdfPoint is a reference type.
                if (value == null)
                {
                    throw new System.ArgumentNullException("Location");
                }

                location = value;
            }
        }
        #endregion
        #region HorizontalAlign

        /// <summary>
        /// Gets or sets horizontal align of bates number
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get { return horizontalAlign; }
            set { horizontalAlign = value; }
        }

        #endregion
        #region VerticalAlign

        /// <summary>
        /// Gets or sets vertical align of bates number
        /// </summary>
        public PdfStringVerticalAlign VerticalAlign
        {
            get { return verticalAlign; }
            set { verticalAlign = value; }
        }

        #endregion
    }
}
