using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// Destination given by name; the document's name tree maps the name to a place.
    /// </summary>
    public class PdfNamedDestination : PdfDestination
    {
        private PdfCosObject name;

        /// <summary>
        /// Initializes a new named destination.
        /// </summary>
        public PdfNamedDestination()
        {
            type = PdfDestinationType.NamedDestination;
        }

        /// <summary>
        /// The name as written in a file (a string or a name object).
        /// </summary>
        internal PdfCosObject NameObject
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Gets or sets the place the name stands for, as read from the document's name tree.
        /// </summary>
        public PdfDestination Destination { get; set; }

        /// <summary>
        /// Gets or sets the destination name.
        /// </summary>
        public string Name
        {
            get
            {
                PdfCosString text = name as PdfCosString;
                if (text != null)
                {
                    return text.Value;
                }
                PdfCosName cosName = name as PdfCosName;
                return cosName != null ? cosName.Value.Substring(1) : null;
            }
            set
            {
                name = value == null ? null : new PdfCosString(value);
            }
        }
    }
}
