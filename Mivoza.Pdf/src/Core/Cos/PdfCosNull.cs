/*
 * Represents the PDF null object, which prints and writes as the keyword null. Any two null
 * objects match, whether or not either is the shared Instance.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    /// <summary>
    /// Null object; Instance gives one shared instance, though new instances can still be made.
    /// </summary>
    public class PdfCosNull : PdfCosObject
    {
        private static PdfCosNull instance;

        public PdfCosNull()
        {
            objectType = PdfCosObjectType.Null;
        }

        internal static PdfCosNull Instance
        {
            get
            {
                // Created on first read and reused after that.
                if (instance == null)
                {
                    instance = new PdfCosNull();
                }
                return instance;
            }
        }

        public override string ToString()
        {
            return "null";
        }

        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            PdfTokenWriter.WriteText(writer.Output, "null");
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Matching depends only on type, so any PdfCosNull matches any other.
            PdfCosNull other = objectToMatch as PdfCosNull;
            return !(other == null);
        }
    }
}
