/*
 * Wraps a single boolean as a PDF object that prints and writes as the keyword true or false. Two
 * static instances, True and False, are shared by callers. Matching compares values, so a fresh
 * instance matches the shared one with the same value.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosBoolean : PdfCosObject
    {
        private bool boolValue;

        public PdfCosBoolean()
        {
            objectType = PdfCosObjectType.Bool;
        }

        public PdfCosBoolean(bool value) : this()
        {
            boolValue = value;
        }

        private static PdfCosBoolean trueValue = new PdfCosBoolean(true);

        private static PdfCosBoolean falseValue = new PdfCosBoolean(false);

        public static PdfCosBoolean True
        {
            get
            {
                if (trueValue == null)
                {
                    trueValue = new PdfCosBoolean(true);
                }
                return trueValue;
            }
        }

        public static PdfCosBoolean False
        {
            get
            {
                if (falseValue == null)
                {
                    falseValue = new PdfCosBoolean(false);
                }
                return falseValue;
            }
        }

        /// <summary>
        /// Value has a setter, so changing it on True or False changes the object that every holder
        /// of that shared instance sees.
        /// </summary>
        public bool Value
        {
            get
            {
                return boolValue;
            }
            set
            {
                boolValue = value;
            }
        }

        public override string ToString()
        {
            if (!boolValue)
            {
                return "false";
            }
            return "true";
        }

        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            // Writes the same keyword that ToString returns.
            PdfTokenWriter.WriteText(writer.Output, (boolValue ? "true" : "false"));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosBoolean other = objectToMatch as PdfCosBoolean;
            if (other == null)
            {
                return false;
            }
            return other.Value == Value;
        }

        internal override PdfCosObject Copy()
        {
            // Always returns a new instance, so copying True does not give back the shared True.
            return new PdfCosBoolean(boolValue);
        }
    }
}
