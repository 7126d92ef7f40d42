/*
 * Serializes four content-stream operators: two that show a string and two that draw curves. Each
 * holds its operands in mutable fields, set through a constructor or through properties. Every
 * Write override emits the operands first and then calls the base writer, so whatever the base
 * emits follows them, in the postfix order content streams use. The text operators take the
 * string's binary value when present and otherwise convert its text value. They write nothing at
 * all when no string is set.
 */
using Mivoza.Pdf.Pcl;
using System.IO;
using Mivoza.Pdf.Core.Cos;

using PdfCosString = Mivoza.Pdf.Core.Cos.PdfCosString;


namespace Mivoza.Pdf.Graphics.Operators
{
    /// <summary>
    /// Holds a string plus word and character spacing values; with the parameterless constructor
    /// both spacings start at 0 and Text starts null.
    /// </summary>
    public class PdfShowText4Operator : PdfContentStreamOperator
    {
        private PdfCosString text;
        private double wordSpacing;
        private double characterSpacing;

        public PdfShowText4Operator()
            : base(PdfContentStreamOperatorType.ShowText4)
        {
        }

        public PdfShowText4Operator(PdfCosString text, double wordSpacing, double characterSpacing)
            : base(PdfContentStreamOperatorType.ShowText4)
        {
            this.text = text;
            this.wordSpacing = wordSpacing;
            this.characterSpacing = characterSpacing;
        }

        public PdfCosString Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        public double WordSpacing
        {
            get
            {
                return this.wordSpacing;
            }
            set
            {
                this.wordSpacing = value;
            }
        }


        public double CharacterSpacing
        {
            get
            {
                return this.characterSpacing;
            }
            set
            {
                this.characterSpacing = value;
            }
        }

        /// <summary>
        /// Writes word spacing, then character spacing, then the escaped string, then the base
        /// output. With a null Text the call returns without writing anything, so the operator
        /// leaves no trace in the stream.
        /// </summary>
        internal override void Write(System.IO.Stream stream)
        {
            if (text != null)
            {
                Stream streamToUse = stream;
                Mivoza.Pdf.Pcl.PdfTokenWriter.WriteNumbers(streamToUse, new double[] { wordSpacing, characterSpacing });
                // Raw bytes take precedence: a string with a binary value is written from those
                // bytes, and only otherwise is Value converted through TextToBytes.
                byte[] textBytes = text.BinaryValue != null ? text.BinaryValue : Mivoza.Pdf.Pcl.PdfValueConverter.TextToBytes(text.Value);
                // The string object escapes the bytes chosen above rather than its own Value, so
                // both sources go through the same escaping.
                text.WriteEscaped(stream, textBytes);
                base.Write(stream);
            }
        }
    }

    /// <summary>
    /// Handles the string the same way as PdfShowText4Operator, but writes no spacing operands
    /// before it.
    /// </summary>
    public class PdfShowTextOperator : PdfContentStreamOperator
    {
        private PdfCosString text;

        public PdfShowTextOperator()
            : base(PdfContentStreamOperatorType.ShowText)
        {
        }

        public PdfShowTextOperator(PdfCosString text)
            : base(PdfContentStreamOperatorType.ShowText)
        {
            this.text = text;
        }

        public PdfCosString Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// A null Text writes nothing here as well, including no base output.
        /// </summary>
        internal override void Write(System.IO.Stream stream)
        {
            if (text != null)
            {
                byte[] textBytes = text.BinaryValue != null ? text.BinaryValue : Mivoza.Pdf.Pcl.PdfValueConverter.TextToBytes(text.Value);
                text.WriteEscaped(stream, textBytes);
                base.Write(stream);
            }
        }
    }

    /// <summary>
    /// Curve operator whose four operands are the second control point and the end point. In the
    /// content-stream v form the first control point is the current point, so no x1 or y1 is
    /// stored.
    /// </summary>
    public class PdfVCurveToOperator : PdfContentStreamOperator
    {
        private double x2;
        private double y2;
        private double x3;
        private double y3;

        public PdfVCurveToOperator()
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
        }

        public PdfVCurveToOperator(double x2, double y2, double x3, double y3)
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
            this.x2 = x2;
            this.y2 = y2;
            this.x3 = x3;
            this.y3 = y3;
        }

        public double X2
        {
            get
            {
                return this.x2;
            }
            set
            {
                this.x2 = value;
            }
        }

        public double Y2
        {
            get
            {
                return this.y2;
            }
            set
            {
                this.y2 = value;
            }
        }

        public double X3
        {
            get
            {
                return this.x3;
            }
            set
            {
                this.x3 = value;
            }
        }

        public double Y3
        {
            get
            {
                return this.y3;
            }
            set
            {
                this.y3 = value;
            }
        }

        internal override void Write(System.IO.Stream stream)
        {
            // Operand order is fixed as x2 y2 x3 y3. Coordinates never set are written as 0, the
            // default for double fields.
            Mivoza.Pdf.Pcl.PdfTokenWriter.WriteNumbers(stream, new double[] { x2, y2, x3, y3 });
            base.Write(stream);
        }
    }

    /// <summary>
    /// Counterpart of PdfVCurveToOperator that stores the first control point and the end point. In
    /// the y form the second control point coincides with the end point.
    /// </summary>
    public class PdfYCurveToOperator : PdfContentStreamOperator
    {
        private double x1;
        private double y1;
        private double x3;
        private double y3;

        public PdfYCurveToOperator()
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
        }

        public PdfYCurveToOperator(double x1, double y1, double x3, double y3)
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x3 = x3;
            this.y3 = y3;
        }

        public double X1
        {
            get
            {
                return this.x1;
            }
            set
            {
                this.x1 = value;
            }
        }

        public double Y1
        {
            get
            {
                return this.y1;
            }
            set
            {
                this.y1 = value;
            }
        }

        public double X3
        {
            get
            {
                return this.x3;
            }
            set
            {
                this.x3 = value;
            }
        }

        public double Y3
        {
            get
            {
                return this.y3;
            }
            set
            {
                this.y3 = value;
            }
        }

        internal override void Write(System.IO.Stream stream)
        {
            // Written as x1 y1 x3 y3 and then the base output; unlike the text operators, nothing
            // here skips the write.
            Mivoza.Pdf.Pcl.PdfTokenWriter.WriteNumbers(stream, new double[] { x1, y1, x3, y3 });
            base.Write(stream);
        }
    }
}
