/*
 * Builds the drawing stream for one Type 3 glyph. The constructor writes the width operator first,
 * as PDF requires, then a clip to the glyph size; after that, callers draw through Graphics. The
 * byte code picks the CharProcs key once the glyph is added to a font's glyph collection.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics
{
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        private byte myCode;
        private PdfGraphics myGraphics;
        private PdfSize mySize;

        public PdfType3Glyph(byte code)
            : this(code, null)
        {
        }

        public PdfType3Glyph(byte code, PdfSize size)
            : this(code, size, null)
        {
        }

        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox)
            : this(code, size, bbox, false)
        {
        }

        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : base(new PdfCosStream())
        {
            myCode = code;
            // A missing size becomes 0 by 0 and a missing box becomes an empty rectangle, so the
            // operators below always get numbers.
            if (size == null)
            {
                size = new PdfSize(0, 0);
            }

            mySize = size;
            if (bbox == null)
            {
                bbox = new PdfStandardRectangle();
            }

            myGraphics = new PdfGraphics(this);
            myGraphics.ContentStream = (this.contentStreamContainer as PdfCosStream);
            myGraphics.ContentStream.InternalStream = new PdfBlockStream();

            // d0 sets only the width, so the glyph may set its own colors. d1 also gives the box
            // and, per PDF, forbids color operators. For example, width 500 and box 0 0 500 700
            // give 500 0 0 0 500 700 d1.
            if (coloredGlyph)
            {
                PdfTokenWriter.WriteNumbers(myGraphics.ContentStream.InternalStream, new double[] { size.Width });
                PdfTokenWriter.WriteText(myGraphics.ContentStream.InternalStream, " 0 d0\n");
            }
            else
            {
                PdfTokenWriter.WriteNumbers(myGraphics.ContentStream.InternalStream, new double[] { size.Width, 0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
                PdfTokenWriter.WriteText(myGraphics.ContentStream.InternalStream, " d1\n");
            }

            // clip to glyph BBox
            ContentOperatorWriter.WritePageRotation(myGraphics.ContentStream.InternalStream, 0, 0, size.Width, size.Height, 0);
        }

        internal byte Code
        {
            get { return myCode; }
        }

        public PdfGraphics Graphics
        {
            get { return myGraphics; }
        }

        public PdfSize Size
        {
            get { return mySize; }
        }
    }
}
