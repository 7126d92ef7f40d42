/*
 * Wraps a 3D annotation dictionary and exposes its 3D stream (/3DD) and activation (/3DA) entries
 * as typed objects. Each wrapper is built once, when an existing dictionary is loaded, and then
 * cached in a field. The setters update the cached field and the dictionary entry together, so the
 * two stay in step.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the three-dimensional markup annotation.
    /// </summary>
    public class Pdf3DAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DAnnotation" /> class.
        /// </summary>
        public Pdf3DAnnotation()
        {
            // The Subtype entry marks the dictionary as a 3D annotation. The internal constructor
            // leaves a loaded dictionary's Subtype as it is.
            AnnotationDictionary[PdfNames.Subtype] = PdfNames._3D;
            annotationType = PdfAnnotationType._3D;
        }

        internal Pdf3DAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // If /3DD is missing or is not a dictionary, stream3D stays null and Stream returns
            // null.
            var td = AnnotationDictionary[PdfNames._3DD] as PdfCosDictionary;
            if (td != null)
            {
                stream3D = new Pdf3DStream(td);
            }
            // If /3DA is missing or is not a dictionary, activation stays null and Activation
            // returns null.
            var activationDictionary = AnnotationDictionary[PdfNames._3DA] as PdfCosDictionary;
            if (activationDictionary != null)
            {
                activation = new Pdf3DActivation(activationDictionary);
            }

            annotationType = PdfAnnotationType._3D;
        }

        private Pdf3DStream stream3D;
        /// <summary>
        /// Gets/sets the stream data of the 3D markup.
        /// </summary>
        public Pdf3DStream Stream
        {
            get { return stream3D; }
            set
            {
                // A null value writes null to /3DD rather than leaving the previous stream
                // dictionary in place.
                stream3D = value;
                if (stream3D != null)
                {
                    AnnotationDictionary[PdfNames._3DD] = stream3D.CosDictionary;
                }
                else
                {
                    AnnotationDictionary[PdfNames._3DD] = null;
                }
            }
        }

        private Pdf3DActivation activation;
        /// <summary>
        /// Gets/sets the activation dictionary of the 3D markup.
        /// </summary>
        public Pdf3DActivation Activation
        {
            get { return activation; }
            set
            {
                // A null value writes null to /3DA, matching the null now held in the field.
                activation = value;
                if (activation != null)
                {
                    AnnotationDictionary[PdfNames._3DA] = activation.CosDictionary;
                }
                else
                {
                    AnnotationDictionary[PdfNames._3DA] = null;
                }
            }
        }
    }
}
