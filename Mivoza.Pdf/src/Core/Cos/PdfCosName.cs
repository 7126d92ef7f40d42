/*
 * Represents a PDF name, a token such as "/Type" whose value must be non-empty and begin with a
 * slash. Equals and GetHashCode compare names by their text, so names can serve as dictionary
 * keys. The implicit conversion lets a string be used wherever a name is expected. When written,
 * the text is passed through the name-escaping helper.
 */
using System;

using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosName : PdfCosObject
    {
        private string nameValue;

        public PdfCosName()
        {
            // The parameterless constructor leaves the value null until Value is set.
            objectType = PdfCosObjectType.Name;
        }

        public PdfCosName(string value) : this()
        {
            Value = value;
        }

        public string Value
        {
            get
            {
                return nameValue;
            }
            set
            {
                // "" throws ArgumentNullException, "Type" throws ArgumentException, and "/Type" is
                // stored unchanged.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException("Value cannot be null or empty.");
                }
                if (!value.StartsWith("/"))
                {
                    throw new ArgumentException("PDF names must start with /.");
                }
                nameValue = value;
            }
        }

        public override string ToString()
        {
            return nameValue;
        }

        /// <summary>
        /// A name written as a string ("/Type") stands for the name object.
        /// </summary>
        public static implicit operator PdfCosName(string name)
        {
            return name == null ? null : PdfNames.GetMatchingName(name);
        }

        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            // The name goes through PdfSyntaxHelper.EscapeName before it is written, so the
            // bytes in the file can differ from Value.
            PdfTokenWriter.WriteText(writer.Output, PdfSyntaxHelper.EscapeName(nameValue, true));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosName other = objectToMatch as PdfCosName;
            if (other == null)
            {
                return false;
            }
            // Compares the stored text, the same rule Equals uses.
            return other.Value == Value;
        }

        internal override PdfCosObject Copy()
        {
            return new PdfCosName(nameValue);
        }

        public override bool Equals(object obj)
        {
            PdfCosName other = obj as PdfCosName;
            if (other == null)
            {
                return false;
            }
            // Equality is by text, so two separate instances of "/Type" are equal; GetHashCode
            // hashes the same text so the two stay consistent.
            return nameValue.CompareTo(other.Value) == 0;
        }

        public override int GetHashCode()
        {
            return nameValue.GetHashCode();
        }
    }
}
