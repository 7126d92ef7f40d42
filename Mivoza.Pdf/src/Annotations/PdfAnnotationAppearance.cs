/*
 * Produces annotation appearance streams as form XObjects and turns a rotation angle into their
 * Matrix entry. Setting RotationAngle reads the stored BBox and writes a matrix that turns the box
 * by a right angle and moves it back to start at the origin. The getter returns 0 whatever was
 * set.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a PDF annotation normal/rollover/down appearance.
    /// </summary>
    public class PdfAnnotationAppearance : PdfFormXObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfAnnotationAppearance class.
        /// </summary>
        /// <param name="width">The width of the PDF form X-object.</param>
        /// <param name="height">The height of the PDF form X-object.</param>
        public PdfAnnotationAppearance(double width, double height) : base(width, height)
        {
        }

        internal PdfAnnotationAppearance(PdfCosStream cosAppearance) : base(cosAppearance)
        {
        }

        #endregion

        #region Properties
        internal virtual int RotationAngle
        {
            get
            {
                return 0;
            }
            set
            {
                // Requires a BBox entry holding at least four numbers, read below as [x0, y0, x1,
                // y1].
                double[] BBox = (ContentStreamContainer[PdfNames.BBox] as PdfCosArray).ToDoubleArray();

                double[] matrixArray = null;

                int angle = value;

                switch (angle)
                {
                    case 0:
                        // Angle 0 only shifts the box's lower-left corner to the origin.
                        matrixArray = new double[] { 1, 0, 0, 1, -BBox[0], -BBox[1] };
                        break;

                    case 90:
                    case -270:
                        // With BBox [0, 0, 100, 50] this gives [0 1 -1 0 50 0], which maps (x, y)
                        // to (50 - y, x), so (0, 0) goes to (50, 0) and (100, 50) goes to (0,
                        // 100).
                        matrixArray = new double[] { 0, 1, -1, 0, BBox[3], -BBox[0] };
                        break;

                    case 180:
                    case -180:
                        matrixArray = new double[] { -1, 0, 0, -1, BBox[2], BBox[3] };
                        break;

                    case 270:
                    case -90:
                        matrixArray = new double[] { 0, -1, 1, 0, -BBox[1], BBox[2] };
                        break;
                }

                ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(matrixArray);

            }

        }

        #endregion
    }
}
