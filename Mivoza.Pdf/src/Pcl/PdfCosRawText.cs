/*
 * Wraps one text value as a COS object that is written through the token writer and matched
 * against other instances by ordinal string equality.
 */
namespace Mivoza.Pdf.Pcl
{
    using System;
    using Mivoza.Pdf.Core.Cos;

    /// <summary>
    /// Holds a single non-empty name value; the parameterless constructor leaves it null until
    /// Value is set.
    /// </summary>
    internal class PdfCosRawText : PdfCosObject
    {
        private string nameValue;

        internal PdfCosRawText()
        {
        }

        internal PdfCosRawText(string name)
        {
            // Routing through the property applies the null-or-empty check, so a bad argument
            // throws here.
            Value = name;
        }

        internal string Value
        {
            get
            {
                return nameValue;
            }

            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException("Value property cannot be null or empty.");
                }

                nameValue = value;
            }
        }

        public override string ToString()
        {
            return nameValue;
        }

        internal override void WriteTo(SaveContext context, long objectNumber)
        {
            // Output goes through ToString, so an instance whose Value was never set passes null
            // to WriteText.
            PdfTokenWriter.WriteText(context.Output, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosRawText match = objectToMatch as PdfCosRawText;

            if (match == null)
            {
                return false;
            }

            // Any other type, even a PdfCosString with the same text, already returned false; two
            // instances with unset values match, since null equals null.
            return match.Value == Value;
        }
    }
}
