using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// Base class of destinations: a place in a document that an action or link goes to.
    /// </summary>
    public abstract class PdfDestination
    {
        /// <summary>
        /// Destination type.
        /// </summary>
        protected PdfDestinationType type;

        private PdfCosArray destinationArray;

        /// <summary>
        /// Initializes a new destination: page not set, /XYZ with unset left, top and zoom.
        /// </summary>
        protected PdfDestination()
        {
            destinationArray = new PdfCosArray();
            destinationArray.Add(new PdfCosNull());
            destinationArray.Add(new PdfCosName("/XYZ"));
            destinationArray.Add(new PdfCosNull());
            destinationArray.Add(new PdfCosNull());
            destinationArray.Add(new PdfCosNull());
        }

        /// <summary>
        /// Gets the destination type.
        /// </summary>
        public PdfDestinationType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// The destination array as written in a file: [page mode parameters...].
        /// </summary>
        internal PdfCosArray DestinationArray
        {
            get
            {
                return destinationArray;
            }
            set
            {
                destinationArray = value;
            }
        }
    }
}
