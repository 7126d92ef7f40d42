/*
 * Wraps a PDF number as a double and gives it text output, file output, value comparison and
 * copying. ToString formats with the invariant culture and at most nine decimals, while WriteTo
 * passes the raw double to PdfTokenWriter.WriteNumbers instead of reusing ToString. IsLogicalMatch
 * and Equals both use exact double equality.
 */
using System.Globalization;

using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    /// <summary>
    /// Numeric object stored as a double, so integers also travel as doubles.
    /// </summary>
    public class PdfCosNumber : PdfCosObject
    {
        private double numberValue;

        public PdfCosNumber()
        {
            objectType = PdfCosObjectType.Number;
        }

        public PdfCosNumber(double value) : this()
        {
            numberValue = value;
        }

        public double Value
        {
            get
            {
                return numberValue;
            }
            set
            {
                numberValue = value;
            }
        }

        public override string ToString()
        {
            // At most nine decimals and no trailing zeros: 2.0 prints "2", 0.1234567891 prints
            // "0.123456789".
            return numberValue.ToString("0.#########", CultureInfo.InvariantCulture);
        }

        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            // objectNumber is not used here, unlike in the binary string writer.
            PdfTokenWriter.WriteNumbers(writer.Output, numberValue);
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosNumber other = objectToMatch as PdfCosNumber;
            if (other == null)
            {
                return false;
            }
            // Exact comparison: 0.1 + 0.2 is stored as 0.30000000000000004, so it does not match
            // 0.3, though both print "0.3" through ToString.
            return other.Value == Value;
        }

        internal override PdfCosObject Copy()
        {
            // The copy carries only the value, so later changes to either object do not affect the
            // other.
            return new PdfCosNumber(numberValue);
        }

        /// <summary>
        /// Exact double equality, so NaN is never equal to itself here.
        /// </summary>
        public override bool Equals(object obj)
        {
            PdfCosNumber other = obj as PdfCosNumber;
            if (other == null)
            {
                return false;
            }
            return numberValue == other.Value;
        }

        public override int GetHashCode()
        {
            return numberValue.GetHashCode();
        }
    }
}
