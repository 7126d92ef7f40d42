using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    /// <summary>
    /// Base class of every PDF object: it knows its kind and how to write itself to a file.
    /// </summary>
    public abstract class PdfCosObject
    {
        internal PdfCosObjectType objectType = PdfCosObjectType.Null;

        public PdfCosObjectType Type
        {
            get
            {
                return objectType;
            }
        }

        /// <summary>
        /// Writes the object to the writer's stream; objectNumber is the number of the indirect
        /// object that holds it, used for string encryption.
        /// </summary>
        internal virtual void WriteTo(SaveContext writer, long objectNumber)
        {
            PdfTokenWriter.WriteText(writer.Output, ToString());
        }

        /// <summary>
        /// Releases the object's content.
        /// </summary>
        internal virtual void ReleaseContent()
        {
        }

        /// <summary>
        /// Returns a copy of the object; objects without content return themselves.
        /// </summary>
        internal virtual PdfCosObject Copy()
        {
            return this;
        }

        protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return ReferenceEquals(this, objectToMatch);
        }

        /// <summary>
        /// A name written as a string ("/Type") stands for the name object.
        /// </summary>
        public static implicit operator PdfCosObject(string name)
        {
            return name == null ? null : PdfNames.GetMatchingName(name);
        }
    }
}
