/*
 * Evaluates a stitching function, which splits a one-input domain at the Bounds values into k
 * intervals, each handled by one sub-function from Functions. Both constructors make sure the
 * dictionary has a /Functions array and wrap that array in the collection. Calculate clips the
 * input to Domain and finds its interval. It then remaps the input from that interval onto the
 * matching Encode pair and delegates to that sub-function.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents stitching PDF function.
    /// </summary>
    public class PdfStitchingFunction : PdfFunction
    {
        /// <summary>
        /// Wraps the dictionary's /Functions array; Count gives k, the number of intervals that
        /// Calculate selects among.
        /// </summary>
        protected PdfFunctionCollection functions;

        /// <summary>
        /// A loaded dictionary without a /Functions array gets an empty one added, so that
        /// Functions is never null.
        /// </summary>
        internal PdfStitchingFunction(PdfCosDictionary pdfCosFunction)
            : base(pdfCosFunction)
        {
            PdfCosArray pdfCosFunctions = this.CosDictionary[PdfNames.Functions] as PdfCosArray;
            if (pdfCosFunctions == null)
            {
                pdfCosFunctions = new PdfCosArray();
                this.CosDictionary[PdfNames.Functions] = pdfCosFunctions;
            }
            this.functions = new PdfFunctionCollection(pdfCosFunctions);
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfStitchingFunction"/> class.
        /// </summary>
        public PdfStitchingFunction()
        {
            PdfCosArray pdfCosFunctions = new PdfCosArray();
            this.CosDictionary[PdfNames.Functions] = pdfCosFunctions;
            this.functions = new PdfFunctionCollection(pdfCosFunctions);
            // Type 3 is the PDF function type for stitching functions.
            this.CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(3);
        }

        /// <summary>
        /// Gets an instance of <see cref="PdfFunctionCollection"/> that represents sub-functions collection.
        /// </summary>
        public PdfFunctionCollection Functions
        {
            get { return this.functions; }
        }

        /// <summary>
        /// Gets or sets an array of double values.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] result = null;
                PdfCosArray pdfCosBounds = this.CosDictionary[PdfNames.Bounds] as PdfCosArray;
                if (pdfCosBounds != null)
                {
                    result = pdfCosBounds.ToDoubleArray();
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Bounds");
                }

                this.CosDictionary[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of values.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] result = null;
                PdfCosArray pdfCosEncode = this.CosDictionary[PdfNames.Encode] as PdfCosArray;
                if (pdfCosEncode != null)
                {
                    result = pdfCosEncode.ToDoubleArray();
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Encode");
                }

                this.CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Based on given input and function calculates output.
        /// </summary>
        /// <param name="input">An array of input values.</param>
        /// <returns>Output array.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int i;
            double R0, R1;
            int k = this.functions.Count;
            double[] bounds = this.Bounds;
            double[] domain = this.Domain;
            double[] encode = this.Encode;
            // By default, each sub-function receives its interval remapped onto 0..1.
            if (encode == null)
            {
                encode = new double[2 * k];
                for (i = 0; i < k; i++)
                {
                    encode[2 * i] = 0.0;
                    encode[2 * i + 1] = 1.0;
                }
            }

            // clip
            input[0] = input[0] > domain[1] ? domain[1] : input[0] < domain[0] ? domain[0] : input[0];

            // find partition
            for (i = 0; i < k - 1; i++)
            {
                // i ends at the first bound greater than the input, or at k-1; with bounds [0.3,
                // 0.7], an input of 0.5 selects 1, and 0.7 selects 2.
                if (input[0] < bounds[i])
                {
                    break;
                }
            }

            // determine interval for encoding function
            if (i == 0 && k == 1)
            {
                // A single sub-function covers the whole domain.
                R0 = domain[0];
                R1 = domain[1];
            }
            else if (i == 0)
            {
                // The first interval runs from the start of the domain to the first bound.
                R0 = domain[0];
                R1 = bounds[0];
            }
            else if (i == k - 1)
            {
                // The last interval runs from the final bound to the end of the domain.
                R0 = bounds[k - 2];
                R1 = domain[1];
            }
            else
            {
                // A middle interval lies between two bounds; for i = 1, R0 = 0.3 and R1 = 0.7.
                R0 = bounds[i - 1];
                R1 = bounds[i];
            }

            // encode with appropriate interval range
            input[0] = InterpolationMath.Interpolate(input[0], R0, R1, encode[2 * i], encode[2 * i + 1]);
            // The clipped and encoded value was written back into input[0] of the caller's array,
            // and that same array is passed on. With interval 0.3..0.7 and encode 0..1, an input
            // of 0.5 becomes 0.5.
            return this.functions[i].Calculate(input);
        }
    }
}
