/*
 * Represents an indirect reference, an object number and generation pair that writes as a number,
 * a generation and R. It stores only the two numbers. Matching compares them and does not look up
 * the object they point to.
 */
using System.Globalization;

using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    internal class PdfCosReference : PdfCosObject
    {
        private long number;
        private int generation;

        public PdfCosReference()
        {
            objectType = PdfCosObjectType.IndirectReference;
        }

        /// <summary>
        /// The constructor takes an int object number, but ObjectNumber holds a long and can be set
        /// to larger values afterwards.
        /// </summary>
        public PdfCosReference(int objectNumber, int generationNumber) : this()
        {
            number = objectNumber;
            generation = generationNumber;
        }

        public long ObjectNumber
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        public int Generation
        {
            get
            {
                return generation;
            }
            set
            {
                generation = value;
            }
        }

        public virtual string ToReferenceString()
        {
            // Object 12 with generation 0 gives "12 0 R", formatted with the invariant culture.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} R", number, generation);
        }

        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            PdfTokenWriter.WriteIntegers(writer.Output, number, generation);
            PdfTokenWriter.WriteText(writer.Output, "R");
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosReference other = objectToMatch as PdfCosReference;
            if (other == null)
            {
                return false;
            }
            // Both numbers must be equal; 12 0 R and 12 1 R do not match.
            return other.ObjectNumber == ObjectNumber && other.Generation == Generation;
        }
    }
}
