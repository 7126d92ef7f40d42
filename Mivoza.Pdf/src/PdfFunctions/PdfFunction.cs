/*
 * Base for PDF functions, each backed by a COS dictionary that every property reads and writes
 * directly instead of caching values. Domain and Range are stored as flat arrays of min/max pairs,
 * from which InputSize and OutputSize are derived. CreateFromCosFunction picks the subclass from
 * the FunctionType entry, and subclasses override Calculate, since the base version only throws.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents base class for PDF function implementations.
    /// </summary>
    public abstract class PdfFunction
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Wraps an existing dictionary, so the function reflects and edits that object in place.
        /// </summary>
        internal PdfFunction(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
        }

        #region Constructors

        /// <summary>
        /// Creates new PdfFunction instance.
        /// </summary>
        public PdfFunction()
        {
            // A new function starts from a freshly created container; subclass constructors set
            // FunctionType afterwards.
            cosDictionary = new PdfCosDictionaryContainer();
        }

        #endregion // Constructors

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        /// <summary>
        /// Each input needs a min/max pair: Domain [0, 1, 0, 1] gives 2 inputs, a missing Domain
        /// gives 0, and an odd length is rounded down by integer division.
        /// </summary>
        internal int InputSize
        {
            get
            {
                if (Domain == null)
                {
                    return 0;
                }

                return Domain.Length / 2;
            }
        }

        /// <summary>
        /// Virtual so that a subclass can supply its own size when Range is absent; here a missing
        /// Range yields 0, and Range [0, 1, 0, 1, 0, 1] yields 3.
        /// </summary>
        internal virtual int OutputSize
        {
            get
            {
                if (Range == null)
                {
                    return 0;
                }

                return Range.Length / 2;
            }
        }

        /// <summary>
        /// Gets and sets input domain of PdfFunction.
        /// </summary>
        public double[] Domain
        {
            get
            {
                double[] array = null;

                PdfCosArray domainArray = CosDictionary[PdfNames.Domain] as PdfCosArray;

                if (domainArray != null)
                {
                    array = domainArray.ToDoubleArray();
                }

                return array;
            }
            // Null is rejected here, while the Range setter accepts it.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Domain");
                }

                CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets and sets output domain of PdfFunction.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] array = null;

                PdfCosArray rangeArray = CosDictionary[PdfNames.Range] as PdfCosArray;

                if (rangeArray != null)
                {
                    array = rangeArray.ToDoubleArray();
                }

                return array;
            }
            // Null assigns null to the Range entry instead of storing an array.
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// Creates PdfFunction instance from PdfCosDictionary.
        /// </summary>
        /// <returns>PdfFunction instance.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction)
        {
            PdfFunction function = null;

            // A missing FunctionType reads as -1, which, like 1 or any other unlisted value,
            // matches no case and returns null, so callers must check the result.
            int functionType = cosFunction.GetIntValue("/FunctionType", -1);

            switch (functionType)
            {
                case 0:
                    function = new PdfSampleFunction(cosFunction);
                    break;
                case 2:
                    function = new PdfExponentialFunction(cosFunction);
                    break;
                case 3:
                    function = new PdfStitchingFunction(cosFunction);
                    break;
                case 4:
                    function = new PdfPostScriptFunction(cosFunction);
                    break;
            }

            return function;
        }

        /// <summary>
        /// Performs the conversion specified by the function.
        /// </summary>
        /// <param name="input">Input values.</param>
        /// <returns>Output values.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual double[] Calculate(double[] input)
        {
            // Reached only by subclasses that do not override Calculate.
            throw new NotSupportedException();
        }
    }
}
