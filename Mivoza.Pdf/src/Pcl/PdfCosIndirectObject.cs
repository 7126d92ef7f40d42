using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Base of objects that are written as indirect objects of their own but are not dictionaries
    /// (their Type is CosContainer); the document walk numbers and writes them like containers.
    /// </summary>
    internal abstract class PdfCosIndirectObject : PdfCosObject, IIndirectObject
    {
        protected PdfCosIndirectObject()
        {
            objectType = PdfCosObjectType.CosContainer;
        }

        public long Number { get; set; }

        public abstract long AssignObjectNumber(object saveContext, long objectNumber);

        public abstract void Write(object saveContext, long objectNumber);
    }
}
