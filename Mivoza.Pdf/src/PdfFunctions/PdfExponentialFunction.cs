using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents a PDF function that is based on the interpolation of two values.
    /// </summary>
    public class PdfExponentialFunction : PdfFunction
    {
        internal PdfExponentialFunction(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {

        }

        #region Constructors

        /// <summary>
        /// Creates new PdfExponentialFunction instance.
        /// </summary>
        public PdfExponentialFunction()
        {
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        internal PdfExponentialFunction(bool useDefaults)
            : this()
        {

            Domain = new double[] { 0, 1 };
            // Four outputs, each limited to 0..1; C0 is all zero and C1 is unset, which Calculate
            // treats as zeros.
            Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
            Exponent = 1;
            C0 = new double[] { 0, 0, 0, 0 };

            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        /// <summary>
        /// Creates new PdfExponentialFunction instance.
        /// </summary>
        /// <param name="c0">Specifies start color of the interpolation.</param>
        /// <param name="c1">Specifies end color of the interpolation.</param>
        /// <param name="exponent">Specifies exponent of interpolation. Must be greater then zero (default is 1).</param>
        public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
        {
            // C0 and C1 should have the same length; the output count is taken from Range, then
            // C0, then C1.
            C0 = c0;
            C1 = c1;
            Exponent = exponent;
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        #endregion // Constructors

        /// <summary>
        /// Gets an array of n numbers that shall be the function result when x = 0.0.
        /// </summary>
        public double[] C0
        {
            get
            {
                double[] array = null;

                PdfCosArray c0Array = CosDictionary[PdfNames.C0] as PdfCosArray;

                if (c0Array != null)
                {
                    array = c0Array.ToDoubleArray();
                }

                return array;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.C0] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.C0] = null;
                }
            }
        }

        /// <summary>
        /// Gets an array of n numbers that shall be the function result when x = 1.0.
        /// </summary>
        public double[] C1
        {
            get
            {
                double[] array = null;

                PdfCosArray c1Array = CosDictionary[PdfNames.C1] as PdfCosArray;

                if (c1Array != null)
                {
                    array = c1Array.ToDoubleArray();
                }

                return array;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.C1] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.C1] = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets the interpolation exponent.
        /// </summary>
        public double Exponent
        {
            // A missing N reads as 0, which makes every output equal to C1, since any x to the
            // power 0 is 1.
            get { return CosDictionary.GetNumberValue("/N", 0); }
            set { CosDictionary[PdfNames.N] = new PdfCosNumber(value); }
        }

        internal override int OutputSize
        {
            get
            {
                int size = base.OutputSize;

                // With no Range, the output count comes from C0, then C1, and is 1 if neither is
                // set.
                if (size == 0)
                {
                    double[] c0 = C0;

                    if (c0 != null)
                    {
                        size = c0.Length;
                    }
                    else
                    {
                        double[] c1 = C1;

                        if (c1 != null)
                        {
                            size = c1.Length;
                        }
                        else
                        {
                            size = 1;
                        }
                    }
                }

                return size;
            }
        }

        /// <summary>
        /// Performs the conversion specified by the function.
        /// </summary>
        /// <param name="input">Input values.</param>
        /// <returns>Output values.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int outputCount = OutputSize;

            double[] c0 = C0;
            double[] c1 = C1;

            if (c0 == null)
            {
                // A missing C0 or C1 becomes all zeros of the output count.
                c0 = new double[outputCount];
            }

            if (c1 == null)
            {
                c1 = new double[outputCount];
            }

            double[] range = Range;

            if (range == null)
            {
                range = new double[2 * outputCount];

                // Without a Range, every output is limited to 0..1.
                for (int i = 0; i < range.Length; i += 2)
                {
                    range[i] = 0;
                    range[i + 1] = 1;
                }
            }

            double[] domain = Domain;
            double exponent = Exponent;

            // Only the first input is used; Domain must be set, and the input is clamped to its
            // first pair, e.g. 1.5 becomes 1 for domain 0..1.
            double x = input[0];
            x = x > domain[1] ? domain[1] : x < domain[0] ? domain[0] : x;

            // The result is c0 + x^N × (c1 − c0); with N = 2 and x = 0.5, the value 0.5
            // interpolates a quarter of the way from c0 to c1.
            double value = Math.Pow(x, exponent);

            double[] output = new double[outputCount];

            for (int i = 0; i < outputCount; i++)
            {
                output[i] = c0[i] + value * (c1[i] - c0[i]);
                // Clip to range.
                output[i] = output[i] > range[2 * i + 1] ? range[2 * i + 1] : output[i] < range[2 * i] ? range[2 * i] : output[i];
            }

            return output;
        }
    }
}
