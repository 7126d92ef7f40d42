using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the projection dictionary of the three-dimensional annotation.
    /// </summary>
    public class Pdf3DProjection
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DProjection" /> class.
        /// </summary>
        public Pdf3DProjection()
        {
            dictionary = new PdfCosDictionaryContainer();

            // These values are written as names, and the getters read them back through
            // GetStringValue, just as they read other names.
            dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/P");
            dictionary[PdfNames.CS] = PdfNames.GetMatchingName("/ANF");
            dictionary[PdfNames.FOV] = new PdfCosNumber(90);
        }

        internal Pdf3DProjection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Gets/sets the type of the projection.
        /// </summary>
        public Pdf3DProjectionType Type
        {
            get
            {
                // A missing Subtype reads as orthographic, while a new instance is created as
                // perspective.
                string name = dictionary.GetStringValue("/Subtype", "/O");
                if (name == "/O")
                {
                    return Pdf3DProjectionType.Orthographic;
                }
                // Any value other than /O counts as perspective.
                return Pdf3DProjectionType.Perspective;
            }
            set
            {
                string name = value == Pdf3DProjectionType.Orthographic ? "/O" : "/P";
                dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(name);
            }
        }

        /// <summary>
        /// Gets/sets the clipping style.
        /// </summary>
        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {
                // A missing entry, or /ANF, means automatic clipping; any other value means
                // explicit.
                string name = dictionary.GetStringValue("/CS", "/ANF");
                if (name == "/ANF")
                {
                    return Pdf3DProjectionClippingStyle.AutomaticNearFar;
                }
                return Pdf3DProjectionClippingStyle.ExplicitNearFar;
            }
            set
            {
                string name = value == Pdf3DProjectionClippingStyle.AutomaticNearFar ? "/ANF" : "/XNF";
                dictionary[PdfNames.CS] = PdfNames.GetMatchingName(name);
            }
        }

        /// <summary>
        /// Gets/sets the position of the far clipping plane.
        /// </summary>
        public double FarClippingDistance
        {
            get
            {
                return dictionary.GetNumberValue("/F", 0d);
            }
            set
            {
                dictionary[PdfNames.F] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets/sets the position of the near clipping plane.
        /// </summary>
        public double NearClippingDistance
        {
            get
            {
                return dictionary.GetNumberValue("/N", 0d);
            }
            set
            {
                dictionary[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets/sets the field of view degrees of the model.
        /// </summary>
        public double FieldOfView
        {
            get
            {
                return dictionary.GetNumberValue("/FOV", 0d);
            }
            set
            {
                // Clamped to 0..180 degrees, so 200 becomes 180.
                if (value > 180)
                {
                    value = 180;
                }
                if (value < 0)
                {
                    value = 0;
                }

                dictionary[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets/sets the scaling factor to adjust the camera's zoom.
        /// </summary>
        public double Scaling
        {
            get
            {
                // The scale is kept under a separate key for each projection type. Changing Type
                // afterwards makes this read the other key.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    return dictionary.GetNumberValue("/OS", 0d);
                }
                return dictionary.GetNumberValue("/PS", 0d);
            }
            set
            {
                // Negative scales are stored as 0.
                if (value < 0)
                {
                    value = 0;
                }

                // The current Type decides the key, so set Type before Scaling.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    dictionary[PdfNames.OS] = new PdfCosNumber(value);
                }
                else
                {
                    dictionary[PdfNames.PS] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets/sets the rules of how to scale a node when using an orthographic projection.
        /// </summary>
        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy strategy = Pdf3DProjectionOrthoScaleStrategy.Absolute;
                // A missing or unrecognised OB value reads as Absolute.
                string name = dictionary.GetStringValue("/OB", "");
                switch (name)
                {
                    case "/W": strategy = Pdf3DProjectionOrthoScaleStrategy.Width; break;
                    case "/H": strategy = Pdf3DProjectionOrthoScaleStrategy.Height; break;
                    case "/Min": strategy = Pdf3DProjectionOrthoScaleStrategy.Min; break;
                    case "/Max": strategy = Pdf3DProjectionOrthoScaleStrategy.Max; break;
                }
                return strategy;
            }
            set
            {
                // Absolute, and any value not listed below, is written as /Absolute.
                string name = "/Absolute";
                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width: name = "/W"; break;
                    case Pdf3DProjectionOrthoScaleStrategy.Height: name = "/H"; break;
                    case Pdf3DProjectionOrthoScaleStrategy.Min: name = "/Min"; break;
                    case Pdf3DProjectionOrthoScaleStrategy.Max: name = "/Max"; break;
                }
                dictionary[PdfNames.OB] = PdfNames.GetMatchingName(name);
            }
        }
    }
}
