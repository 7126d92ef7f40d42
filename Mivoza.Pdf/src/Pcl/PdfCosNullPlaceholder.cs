/*
 * Wraps any object in a COS value that always serializes as the PDF keyword null, so the held
 * object can travel with the object graph without being written.
 */
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Null placeholder that carries an arbitrary object; it always writes the PDF keyword null.
    /// </summary>
    internal class PdfCosNullPlaceholder : PdfCosObject
    {
        private object innerObject;

        internal PdfCosNullPlaceholder()
        {
        }

        internal PdfCosNullPlaceholder(object obj)
        {
            innerObject = obj;
        }

        /// <summary>
        /// Setting the held object has no effect on what is written.
        /// </summary>
        internal object InnerObject
        {
            get
            {
                return innerObject;
            }
            set
            {
                innerObject = value;
            }
        }

        public virtual string ToPdfString()
        {
            return "null";
        }

        /// <summary>
        /// Writes the keyword whatever InnerObject holds, and ignores objectNumber.
        /// </summary>
        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            PdfTokenWriter.WriteText(writer.Output, "null");
        }
    }
}
