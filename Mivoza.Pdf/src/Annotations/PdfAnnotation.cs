namespace Mivoza.Pdf.Annotations
{
    using System;
    using System.IO;
    using Mivoza.Pdf;
    using Mivoza.Pdf.Actions;
    using Mivoza.Pdf.Core;
    using Mivoza.Pdf.Core.Cos;
    using Mivoza.Pdf.Graphics;
    using Mivoza.Pdf.Pcl;

    /// <summary>
    /// PDF Annotation.
    /// </summary>
    public class PdfAnnotation
    {
        /// <summary>
        /// Internal scratch buffer.
        /// </summary>
        protected double[] doubleBuffer;

        /// <summary>
        /// Internal annotation type.
        /// </summary>
        protected PdfAnnotationType annotationType;

        /// <summary>
        /// Internal dictionary for the annotation object.
        /// </summary>
        private PdfCosDictionary annotationDictionary;

        /// <summary>
        /// Mouse enter callback. 
        /// </summary>
        private PdfAction mouseEnterAction;

        /// <summary>
        /// Mouse leave callback. 
        /// </summary>
        private PdfAction mouseLeaveAction;

        /// <summary>
        /// Mouse down callback. 
        /// </summary>
        private PdfAction mouseDownAction;

        /// <summary>
        /// Mouse up callback. 
        /// </summary>
        private PdfAction mouseUpAction;

        /// <summary>
        /// Page open callback. 
        /// </summary>
        private PdfAction pageOpenAction;

        /// <summary>
        /// Page close callback. 
        /// </summary>
        private PdfAction pageCloseAction;

        /// <summary>
        /// Page visible callback. 
        /// </summary>
        private PdfAction pageVisibleAction;

        /// <summary>
        /// Page invisible callback. 
        /// </summary>
        private PdfAction pageInvisibleAction;

        /// <summary>
        /// Internal reference to containing page.
        /// </summary>
        protected PdfPage page;

        /// <summary>
        /// Internal visual rectangle for the annotation.
        /// </summary>
        protected PdfVisualRectangle visualRectangle;

        /// <summary>
        /// Internal annotation appearance object.
        /// </summary>
        protected PdfAnnotationAppearance appearance;

        /// <summary>
        /// Weather appearance is custom or standard
        /// </summary>
        protected bool isStandardAppearance = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected PdfAnnotation()
        {
            this.doubleBuffer = new double[32];
            this.annotationDictionary = new PdfCosDictionaryContainer();
            this.annotationDictionary[PdfNames.Type] = PdfNames.Annot;
            // The default flags value 4 is the Print bit, so new annotations print.
            this.annotationDictionary[PdfNames.F] = new PdfCosNumber(4);
            this.annotationDictionary[PdfNames.M] = new PdfCosString(Mivoza.Pdf.Pcl.PdfValueConverter.ToPdfDate(DateTime.Now));
            this.annotationDictionary[PdfNames.NM] = new PdfCosString(Guid.NewGuid().ToString("D"));
            // Starts with a unit rectangle so /Rect is never missing before the annotation is
            // placed on a page.
            this.annotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            this.visualRectangle = new PdfVisualRectangle(0d, 0d, 1d, 1d);
            this.annotationType = PdfAnnotationType.Unknown;
            // Goes through the setter, which writes /CreationDate only if the value differs from
            // the parsed current one.
            this.CreationDate = DateTime.Now;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dictionary">A dictionary used to initialize the annotation.</param>
        internal PdfAnnotation(PdfCosDictionary dictionary)
        {
            this.annotationDictionary = dictionary;
            this.annotationType = PdfAnnotationType.Unknown;
            this.doubleBuffer = new double[32];

            // Order matters: the appearance stub is connected before actions are read, and both
            // rely on the dictionary assigned above.
            this.LoadNormalAppearance();
            this.LoadAdditionalActions();
        }

        /// <summary>
        /// Type of the annotation. 
        /// </summary>
        public PdfAnnotationType Type
        {
            get
            {
                return this.annotationType;
            }
        }

        /// <summary>
        /// Internal annotation dictionary.
        /// </summary>
        internal PdfCosDictionary AnnotationDictionary
        {
            get
            {
                return this.annotationDictionary;
            }

            set
            {
                this.annotationDictionary = value;
            }
        }

        /// <summary>
        /// Public annotation dictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.annotationDictionary;
            }
        }

        #region Mouse/page action

        /// <summary>
        /// Get/set the mouse enter action for the given annotation.
        /// </summary>
        public PdfAction MouseEnter
        {
            get
            {
                return this.mouseEnterAction;
            }

            set
            {
                this.mouseEnterAction = value;
                this.SetAdditionalAction("/E", this.mouseEnterAction);
            }
        }

        /// <summary>
        /// Get/set the mouse leave action for the given annotation.
        /// </summary>
        public PdfAction MouseLeave
        {
            get
            {
                return this.mouseLeaveAction;
            }

            set
            {
                this.mouseLeaveAction = value;
                this.SetAdditionalAction("/X", this.mouseLeaveAction);
            }
        }

        /// <summary>
        /// Get/set the mouse down action for the given annotation.
        /// </summary>
        public PdfAction MouseDown
        {
            get
            {
                return this.mouseDownAction;
            }

            set
            {
                this.mouseDownAction = value;
                this.SetAdditionalAction("/D", this.mouseDownAction);
            }
        }

        /// <summary>
        /// Get/set the mouse up action for the given annotation.
        /// </summary>
        public PdfAction MouseUp
        {
            get
            {
                return this.mouseUpAction;
            }

            set
            {
                this.mouseUpAction = value;
                this.SetAdditionalAction("/U", this.mouseUpAction);
                // The mouse-up action is kept in /AA /U, so any plain /A action is dropped to
                // avoid two competing activation actions.
                this.annotationDictionary[PdfNames.A] = null;
            }
        }

        /// <summary>
        /// Get/set the page open action for the given annotation.
        /// </summary>
        public PdfAction PageOpen
        {
            get
            {
                return this.pageOpenAction;
            }

            set
            {
                this.pageOpenAction = value;
                this.SetAdditionalAction("/PO", this.pageOpenAction);
            }
        }

        /// <summary>
        /// Get/set the page close action for the given annotation.
        /// </summary>
        public PdfAction PageClose
        {
            get
            {
                return this.pageCloseAction;
            }

            set
            {
                this.pageCloseAction = value;
                this.SetAdditionalAction("/PC", this.pageCloseAction);
            }
        }

        /// <summary>
        /// Get/set the page visible action for the given annotation.
        /// </summary>
        public PdfAction PageVisible
        {
            get
            {
                return this.pageVisibleAction;
            }

            set
            {
                this.pageVisibleAction = value;
                this.SetAdditionalAction("/PV", this.pageVisibleAction);
            }
        }

        /// <summary>
        /// Get/set the page invisible action for the given annotation.
        /// </summary>
        public PdfAction PageInvisible
        {
            get
            {
                return this.pageInvisibleAction;
            }

            set
            {
                this.pageInvisibleAction = value;
                this.SetAdditionalAction("/PI", this.pageInvisibleAction);
            }
        }
        #endregion

        /// <summary>
        /// Reference to the page on which the annotation is, null if not added.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return this.page;
            }

            internal set
            {
                // Set new page.
                this.page = value;

                if (this.page != null)
                {
                    // If annotation locked in program add rectangle on new location.
                    if (this.visualRectangle != null)
                    {
                        // Rebuilds /Rect from the visual rectangle against the new page, so
                        // coordinates follow that page's geometry.
                        this.StandardRectangle = PageCoordinateHelper.VisualToUserRectangle(this.visualRectangle, this.page);
                    }

                    // If page is rotated append rotation to annotation.
                    if (this.Rotation == 0 && this.page.Rotation != 0 && this.annotationDictionary["/P"] == null)
                    {
                        this.Rotation = this.page.Rotation;
                    }
                }
            }
        }

        /// <summary>
        /// Rotation of the annotation (0, 90, 180, 270).
        /// </summary>
        public virtual int Rotation
        {
            get
            {
                // Negative /Rotate values are normalised. Example: -90 becomes 270.
                int angle = this.annotationDictionary.GetIntValue("/Rotate", 0);

                if (angle < 0)
                {
                    angle = 360 + angle;
                }

                return angle;
            }

            set
            {
                // Only right angles are accepted. Any other value throws and leaves the dictionary
                // unchanged.
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        this.annotationDictionary[PdfNames.Rotate] = new PdfCosNumber(value);

                        if (this.appearance != null)
                        {
                            this.appearance.RotationAngle = value;
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException("Rotation");
                }
            }
        }

        /// <summary>
        /// Unique Id of the annotation within the page.
        /// </summary>
        public string ID
        {
            get
            {
                return this.annotationDictionary.GetKeyValueAsString(PdfNames.NM, string.Empty);
            }

            set
            {
                if (value != null)
                {
                    this.annotationDictionary[PdfNames.NM] = new PdfCosString(value);
                }
                else
                {
                    this.annotationDictionary[PdfNames.NM] = null;
                }
            }
        }

        /// <summary>
        /// Get/set the annotation contents.
        /// </summary>
        public virtual string Contents
        {
            get
            {
                return this.annotationDictionary.GetStringValue("/Contents", "");
            }

            set
            {
                // Writes only on change, so the dictionary is not touched when the same text is
                // assigned.
                if (value != this.Contents)
                {
                    this.annotationDictionary[PdfNames.Contents] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Get/set the creation date of the annotation.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                string dateString = this.annotationDictionary.GetStringValue("/CreationDate", "");
                return Mivoza.Pdf.Pcl.PdfValueConverter.ParsePdfDate(dateString);
            }

            set
            {
                // Compared through the parsed getter, so assigning the same instant does not
                // rewrite the stored string.
                if (value != this.CreationDate)
                {
                    this.annotationDictionary[PdfNames.CreationDate] = new PdfCosString(Pdf.Pcl.PdfValueConverter.ToPdfDate(value));
                }
            }
        }

        /// <summary>
        /// Get/set the modification date of the annotation.
        /// </summary>
        public DateTime ModifiedDate
        {
            get
            {
                string dateString = this.annotationDictionary.GetStringValue("/M", "");
                return Mivoza.Pdf.Pcl.PdfValueConverter.ParsePdfDate(dateString);
            }

            set
            {
                if (value != this.ModifiedDate)
                {
                    this.annotationDictionary[PdfNames.M] = new PdfCosString(Pdf.Pcl.PdfValueConverter.ToPdfDate(value));
                }
            }
        }

        #region Flags

        /// <summary>
        /// Get/set the invisible flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, do not display the annotation if it does not belong to 
        /// one of the standard annotation types and no annotation handler is available.</remarks>
        public bool Invisible
        {
            get
            {
                return this.GetFlag(1);
            }

            set
            {
                this.SetFlag(1, value);
            }
        }

        /// <summary>
        /// Get/set the hidden flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, do not display or print the annotation or allow 
        /// it to interact with the user, regardless of its annotation type or whether 
        /// an annotation handler is available.</remarks>
        public bool Hidden
        {
            get
            {
                return this.GetFlag(2);
            }

            set
            {
                this.SetFlag(2, value);
            }
        }

        /// <summary>
        /// Get/set the print flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, print the annotation when the page is printed.</remarks>
        public bool Print
        {
            get
            {
                // Others bits here is not important, if hidden nobody prints.
                return this.GetFlag(4);
            }

            set
            {
                this.SetFlag(4, value);
            }
        }

        /// <summary>
        /// Get/set the no-zoom flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, do not scale the annotation’s appearance to 
        /// match the magnification of the page. The location of the annotation on 
        /// the page (defined by the upper-left corner of its annotation rectangle) 
        /// remains fixed, regardless of the page magnification. </remarks>
        public bool NoZoom
        {
            get
            {
                return this.GetFlag(8);
            }

            set
            {
                this.SetFlag(8, value);
            }
        }

        /// <summary>
        /// Get/set the no-rotate flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, do not rotate the annotation’s appearance to match 
        /// the rotation of the page. The upper-left corner of the annotation rectangle 
        /// remains in a fixed location on the page, regardless of the page rotation.</remarks>
        public bool NoRotate
        {
            get
            {
                return this.GetFlag(16);
            }

            set
            {
                this.SetFlag(16, value);
            }
        }

        /// <summary>
        /// Get/set the no-view flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, do not display the annotation on the screen or 
        /// allow it to interact with the user. The annotation may be printed 
        /// (depending on the setting of the Print flag) but should be considered 
        /// hidden for purposes of on-screen display and user interaction.</remarks>
        public bool NoView
        {
            get
            {
                return this.GetFlag(32);
            }

            set
            {
                this.SetFlag(32, value);
            }
        }

        /// <summary>
        /// Get/set the read-only flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, do not allow the annotation to interact with 
        /// the user. The annotation may be displayed or printed (depending on the 
        /// settings of the NoView and Print flags) but should not change its appearance
        /// in response to mouse actions or scroll events.</remarks>
        public bool ReadOnly
        {
            get
            {
                return this.GetFlag(64);
            }

            set
            {
                this.SetFlag(64, value);
            }
        }

        /// <summary>
        /// Get/set the locked flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, ensure that the annotation can’t be deleted or its 
        /// properties modified by the user. Bits set in the ReadOnly flag (if any) override 
        /// the corresponding bits in the Locked flag. See also LockedContents property.</remarks>
        public bool Locked
        {
            get
            {
                return this.GetFlag(128);
            }

            set
            {
                this.SetFlag(128, value);
            }
        }

        /// <summary>
        /// Get/set the toggle-no-view flag of the annotation.
        /// </summary>
        /// <remarks>If set to true, invert the interpretation of the no-view flag of the annotation.</remarks>
        public bool ToggleNoView
        {
            get
            {
                return this.GetFlag(256);
            }

            set
            {
                this.SetFlag(256, value);
            }
        }

        /// <summary>
        /// Get/set the locked contents flag of the annotation.
        /// </summary>
        public bool LockedContents
        {
            get
            {
                return this.GetFlag(512);
            }

            set
            {
                this.SetFlag(512, value);
            }
        }

        #endregion

        /// <summary>
        /// Internal disposed rectangle.
        /// </summary>
        internal virtual PdfStandardRectangle StandardRectangle
        {
            get
            {
                PdfStandardRectangle visualRect = null;
                PdfCosArray rect = this.annotationDictionary[PdfNames.Rect] as PdfCosArray;

                if (rect != null)
                {
                    visualRect = new PdfStandardRectangle(rect);
                }

                return visualRect;
            }

            set
            {
                // Reversed corners are swapped in place on the caller's object so /Rect always
                // holds lower-left before upper-right. Example: LLX 50, URX 10 becomes 10, 50.
                if (value == null)
                {
                    throw new ArgumentNullException("PdfRectangle", "The annotation rectangle cannot be null.");
                }

                if (value.LLX > value.URX)
                {
                    double temp = value.LLX;
                    value.LLX = value.URX;
                    value.URX = temp;
                }

                if (value.LLY > value.URY)
                {
                    double temp = value.LLY;
                    value.LLY = value.URY;
                    value.URY = temp;
                }

                this.annotationDictionary[PdfNames.Rect] = value.Boundary;
            }
        }

        /// <summary>
        /// Get/set the  the annotation visual rectangle.
        /// </summary>
        public virtual PdfVisualRectangle VisualRectangle
        {
            get
            {
                // Before the annotation is added to a page, the stored visual rectangle is
                // returned. Afterwards it is derived from /Rect and the page.
                if (this.page == null)
                {
                    return this.visualRectangle;
                }
                else
                {
                    return PageCoordinateHelper.UserToVisualRectangle(this.StandardRectangle, this.Page);
                }
            }

            set
            {
                this.visualRectangle = value;

                if (this.page != null)
                {
                    this.StandardRectangle = PageCoordinateHelper.VisualToUserRectangle(value, this.page);
                }
            }
        }

        /// <summary>
        /// Set the normal annotation appearance.
        /// </summary>
        public virtual PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return this.appearance;
            }

            set
            {
                // Assigning an appearance replaces the whole /AP dictionary with a single /N
                // entry, so any down or rollover appearances are discarded.
                if (this.appearance != value)
                {
                    this.appearance = value;

                    if (this.appearance != null)
                    {
                        PdfCosDictionary apMap = new PdfCosDictionary();
                        apMap[PdfNames.N] = this.appearance.ContentStreamContainer;
                        this.annotationDictionary[PdfNames.AP] = apMap;
                        // Once a custom appearance is set, the flag stays false; clearing the
                        // appearance does not restore it.
                        this.isStandardAppearance = false;
                    }
                    else
                    {
                        this.annotationDictionary[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Flatten the annotation.
        /// </summary>
        public virtual void Flatten()
        {
            PdfCosStream layers = null;
            // Stays true only when no existing annotations layer was found; then the new layer
            // must be appended to the page contents after printing.
            bool layersAdded = true;

            // Assumes the page /Contents is an array whose entries are all streams.
            PdfCosArray array = this.Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            for (int i = 0; i < array.Length; i++)
            {
                PdfCosStream stream = array[i] as PdfCosStream;
                // Reuses a previously created annotations layer so repeated flattening shares one
                // stream. If several match, the last one wins.
                if (stream.GetStringValue("/XFSPDF:Type", "") == "/AnnotationsLayer")
                {
                    layers = stream;
                    layersAdded = false;
                }
            }

            if (layers == null)
            {
                layers = new PdfCosStream();
                layers["/XFSPDF:Type"] = new PdfCosName("/AnnotationsLayer");
                layers.InternalStream = new PdfBlockStream();
            }

            this.DrawAppearanceOnPage(layers.InternalStream);
            // The annotation is removed from the page after its appearance is printed; printing
            // needs the page, which this removal may clear.
            this.Page.Annotations.Remove(this);

            if (layersAdded)
            {
                array.Add(layers);
            }
        }

        /// <summary>
        /// Create an appearance for the given annotation.
        /// </summary>
        /// <param name="overrideExisting">Weather to override existing stubs.</param>
        public void CreateAppearance(bool overrideExisting)
        {
            PdfCosDictionary apMap = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;

            // An existing /AP is regenerated only when overriding is requested.
            if (apMap == null || overrideExisting)
            {
                this.BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Parse an annotation dictionary and if annotation is recognized create the given annotation type.
        /// </summary>
        /// <param name="dictionary">A dictionary to parse.</param>
        /// <returns>Return the newly created annotation.</returns>
        internal static PdfAnnotation CreateAnnotation(PdfCosDictionary dictionary)
        {
            // Maps /Subtype to the matching annotation class. The four text-markup subtypes share
            // one class, and unknown or missing subtypes fall back to the base class.
            PdfAnnotation annotation = null;
            string subtype = dictionary.GetStringValue("/Subtype", "");

            // Text annotation.
            if (subtype == "/Text")
            {
                annotation = new PdfTextAnnotation(dictionary);
            }

            // Rubber stamp.
            else if (subtype == "/Stamp")
            {
                annotation = new PdfRubberStampAnnotation(dictionary);
            }

            // File attachment.
            else if (subtype == "/FileAttachment")
            {
                annotation = new PdfFileAttachmentAnnotation(dictionary);
            }

            // Circle annotation.
            else if (subtype == "/Circle")
            {
                annotation = new PdfCircleAnnotation(dictionary);
            }

            // Square annotation.
            else if (subtype == "/Square")
            {
                annotation = new PdfSquareAnnotation(dictionary);
            }

            // Ink annotation.
            else if (subtype == "/Ink")
            {
                annotation = new PdfInkAnnotation(dictionary);
            }

            // Line annotation.
            else if (subtype == "/Line")
            {
                annotation = new PdfLineAnnotation(dictionary);
            }

            // Link annotation.
            else if (subtype == "/Link")
            {
                annotation = new PdfLinkAnnotation(dictionary);
            }

            // Highlight annotation.
            else if (subtype == "/Highlight")
            {
                annotation = new PdfTextMarkupAnnotation(dictionary);
            }

            // Underline annotation.
            else if (subtype == "/Underline")
            {
                annotation = new PdfTextMarkupAnnotation(dictionary);
            }

            // Strike-out annotation.
            else if (subtype == "/StrikeOut")
            {
                annotation = new PdfTextMarkupAnnotation(dictionary);
            }

            // Squiggly annotation.
            else if (subtype == "/Squiggly")
            {
                annotation = new PdfTextMarkupAnnotation(dictionary);
            }

            // Free text annotation.
            else if (subtype == "/FreeText")
            {
                annotation = new PdfFreeTextAnnotation(dictionary);
            }

            // Screen annotation.
            else if (subtype == "/Screen")
            {
                annotation = new PdfScreenAnnotation(dictionary);
            }

            // Sound annotation.
            else if (subtype == "/Sound")
            {
                annotation = new PdfSoundAnnotation(dictionary);
            }

            // Rich-media annotation.
            else if (subtype == "/RichMedia")
            {
                annotation = new PdfRichMediaAnnotation(dictionary);
            }

            // Polygon annotation.
            else if (subtype == "/Polygon")
            {
                annotation = new PdfPolygonAnnotation(dictionary);
            }

            // Polyline annotation.
            else if (subtype == "/PolyLine")
            {
                annotation = new PdfPolylineAnnotation(dictionary);
            }

            // 3D annotation.
            else if (subtype == "/3D")
            {
                annotation = new Pdf3DAnnotation(dictionary);
            }

            // Redaction annotation.
            else if (subtype == "/Redact")
            {
                annotation = new PdfRedactionAnnotation(dictionary);
            }
            else
            {
                annotation = new PdfAnnotation(dictionary);
            }

            return annotation;
        }

        /// <summary>
        /// Get the reference to the current appearance.
        /// </summary>
        /// <returns>Reference to the current appearance.</returns>
        internal virtual PdfCosStream GetAppearanceStream()
        {
            PdfCosStream formXObject = null;

            PdfCosDictionary apMap = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            // Generates an appearance on demand when none exists. The base implementation creates
            // nothing, so apMap may stay null.
            if (apMap == null)
            {
                this.BuildNormalAppearance();
                apMap = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            }

            if (apMap != null)
            {
                PdfCosDictionary map = apMap[PdfNames.N] as PdfCosDictionary;

                string appearanceState = this.annotationDictionary.GetStringValue("/AS", "");
                // When /N is a state dictionary, /AS selects the stream. If /N is already a
                // stream, the cast below is used directly.
                if (appearanceState != "" && map != null && !(map is PdfCosStream))
                {
                    map = map[appearanceState] as PdfCosDictionary;
                }

                formXObject = map as PdfCosStream;
            }

            return formXObject;
        }

        /// <summary>
        /// Builds the normal appearance.
        /// </summary>
        internal virtual void BuildNormalAppearance()
        {
        }

        /// <summary>
        /// Loads the normal appearance stream from the /AP dictionary.
        /// </summary>
        internal virtual void LoadNormalAppearance()
        {
            PdfCosDictionary apMap = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            if (apMap != null)
            {
                PdfCosStream ap = apMap[PdfNames.N] as PdfCosStream;

                if (ap != null)
                {
                    this.appearance = new PdfAnnotationAppearance(ap);
                    // Marks the existing normal appearance stream as loaded from the document.
                    ap.IsModified = false;
                }
            }
        }

        /// <summary>
        /// Initialized the additional condition action.
        /// </summary>
        /// <summary>
        /// Writes the annotation's actions back into its /AA dictionary, so they are kept when the
        /// page is rewritten.
        /// </summary>
        internal void WriteAdditionalActions()
        {
            this.SetAdditionalAction("/E", this.mouseEnterAction);
            this.SetAdditionalAction("/X", this.mouseLeaveAction);
            this.SetAdditionalAction("/D", this.mouseDownAction);
            this.SetAdditionalAction("/U", this.mouseUpAction);
            this.SetAdditionalAction("/PO", this.pageOpenAction);
            this.SetAdditionalAction("/PC", this.pageCloseAction);
            this.SetAdditionalAction("/PV", this.pageVisibleAction);
            this.SetAdditionalAction("/PI", this.pageInvisibleAction);
        }

        internal virtual void LoadAdditionalActions()
        {
            // Additional condition actions.
            PdfCosDictionary aaMap = this.annotationDictionary[PdfNames.AA] as PdfCosDictionary;
            if (aaMap != null)
            {
                this.InitAdditionalAction(aaMap, "/E", ref this.mouseEnterAction);
                this.InitAdditionalAction(aaMap, "/X", ref this.mouseLeaveAction);
                this.InitAdditionalAction(aaMap, "/D", ref this.mouseDownAction);
                this.InitAdditionalAction(aaMap, "/U", ref this.mouseUpAction);
                this.InitAdditionalAction(aaMap, "/PO", ref this.pageOpenAction);
                this.InitAdditionalAction(aaMap, "/PC", ref this.pageCloseAction);
                this.InitAdditionalAction(aaMap, "/PV", ref this.pageVisibleAction);
                this.InitAdditionalAction(aaMap, "/PI", ref this.pageInvisibleAction);
            }

            // Action.
            PdfCosDictionary aMap = this.annotationDictionary[PdfNames.A] as PdfCosDictionary;
            if (aMap != null)
            {
                // A plain /A action is read as mouse-up and overrides any /AA /U read above,
                // because it is applied last.
                this.mouseUpAction = Mivoza.Pdf.Actions.PdfAction.CreateAction(aMap);
            }
        }

        /// <summary>
        /// Initialize the appropriate action while extracting an annotation.
        /// </summary>
        /// <param name="aaDictionary">A dictionary containing all actions.</param>
        /// <param name="actionKey">Specific action key.</param>
        /// <param name="action">Action to set if found.</param>
        protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
        {
            PdfCosDictionary aMap = aaDictionary[actionKey] as PdfCosDictionary;

            if (aMap != null)
            {
                action = Mivoza.Pdf.Actions.PdfAction.CreateAction(aMap);
            }
        }

        /// <summary>
        /// Set the appropriate additional action.
        /// </summary>
        /// <param name="actionKey">Action key.</param>
        /// <param name="action">Current action.</param>
        internal void SetAdditionalAction(string actionKey, PdfAction action)
        {
            // A null action removes the key, and an emptied /AA dictionary is removed entirely.
            if (action != null)
            {
                PdfCosDictionary aaMap = this.annotationDictionary[PdfNames.AA] as PdfCosDictionary;
                if (aaMap == null)
                {
                    aaMap = new PdfCosDictionary();
                    this.annotationDictionary[PdfNames.AA] = aaMap;
                }

                aaMap[actionKey] = action.CosAction;
            }
            else
            {
                PdfCosDictionary aaMap = this.annotationDictionary[PdfNames.AA] as PdfCosDictionary;
                if (aaMap != null)
                {
                    aaMap[actionKey] = null;
                    if (aaMap.Count == 0)
                    {
                        this.annotationDictionary[PdfNames.AA] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Print the appearance on the given page.
        /// </summary>
        /// <param name="pageLayer">Page layer on which to print.</param>
        internal void DrawAppearanceOnPage(Stream pageLayer)
        {
            // Origin takes the minimum corner, so a rectangle stored with reversed corners still
            // lands correctly.
            PdfStandardRectangle rect = this.StandardRectangle;
            double x = Math.Min(rect.LLX, rect.URX);
            double y = Math.Min(rect.LLY, rect.URY);
            double w = rect.Width;
            double h = rect.Height;

            PdfCosStream formXObject = this.GetAppearanceStream();
            // Nothing is written when there is no appearance or the rectangle is empty, so
            // flattening such an annotation only removes it.
            if (formXObject != null && w > 0 && h > 0)
            {
                double[] formMatrixArray = null;
                // Defaults to the identity matrix when the form has no /Matrix entry.
                PdfMatrix formMatrix = new PdfMatrix();
                PdfCosArray formMatrixCos = formXObject[PdfNames.Matrix] as PdfCosArray;
                if (formMatrixCos != null)
                {
                    formMatrixArray = formMatrixCos.ToDoubleArray();
                    formMatrix = new PdfMatrix(formMatrixArray[0], formMatrixArray[1], formMatrixArray[2], formMatrixArray[3], formMatrixArray[4], formMatrixArray[5]);
                }

                PdfCosArray formBoundingBox = formXObject[PdfNames.BBox] as PdfCosArray;
                // A missing /BBox is replaced by a unit box and stored back into the form, so
                // later readers see the same box.
                if (formBoundingBox == null)
                {
                    formBoundingBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    formXObject[PdfNames.BBox] = formBoundingBox;
                }

                double[] boundingBoxArray = formBoundingBox.ToDoubleArray();
                boundingBoxArray = formMatrix.TransformRectangle(boundingBoxArray[0], boundingBoxArray[1], boundingBoxArray[2], boundingBoxArray[3]);

                // Scale maps the transformed bounding box onto the annotation rectangle. A
                // degenerate box (zero width or height) yields scale 0 instead of dividing by
                // zero, so nothing visible is drawn. Example: box 0..50 wide in a rectangle 100
                // wide gives scalex 2.
                double scalex = boundingBoxArray[2] == boundingBoxArray[0] ? 0 : w / (boundingBoxArray[2] - boundingBoxArray[0]);
                double scaley = boundingBoxArray[3] == boundingBoxArray[1] ? 0 : h / (boundingBoxArray[3] - boundingBoxArray[1]);

                // Translation moves the transformed box origin to the rectangle's lower-left
                // corner. Example: box starting at 10 with scalex 2 and rectangle at x 200 gives tx 180.
                double tx = (x - boundingBoxArray[0] * scalex);
                double ty = (y - boundingBoxArray[1] * scaley);

                // Output is always appended, so earlier flattened annotations in the same layer
                // stream are kept.
                pageLayer.Seek(0, SeekOrigin.End);
                // The q/Q pair isolates the clip and cm below, so they do not leak into later page
                // content.
                PdfTokenWriter.WriteText(pageLayer, " q\n");
                PdfTokenWriter.WriteNumbers(pageLayer, new double[] { x, y, w, h });
                // Clips drawing to the annotation rectangle before the form is painted.
                PdfTokenWriter.WriteText(pageLayer, " re W n\n");

                PdfTokenWriter.WriteNumbers(pageLayer, new double[] { scalex, 0, 0, scaley, tx, ty });
                PdfTokenWriter.WriteText(pageLayer, " cm\n");

                // A fresh GUID name keeps each flattened form from colliding with existing XObject
                // resource names on the page.
                string formXObjectName = "/" + Guid.NewGuid().ToString().ToUpper();
                PdfTokenWriter.WriteText(pageLayer, formXObjectName + " Do\n");

                PdfTokenWriter.WriteText(pageLayer, " Q\n");

                // The resources and XObject dictionaries are created on demand so the Do operator
                // written above always resolves to a registered form.
                PdfCosDictionary resourceMap = this.Page.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                if (resourceMap == null)
                {
                    resourceMap = new PdfCosDictionary();
                    this.Page.ContentStreamContainer[PdfNames.Resources] = resourceMap;
                }

                PdfCosDictionary xobjectMap = resourceMap[PdfNames.XObject] as PdfCosDictionary;
                if (xobjectMap == null)
                {
                    xobjectMap = new PdfCosDictionary();
                    resourceMap[PdfNames.XObject] = xobjectMap;
                }

                xobjectMap[formXObjectName] = formXObject;
            }
        }

        /// <summary>
        /// Fixes the resources of every appearance stream in the /AP dictionary.
        /// </summary>
        internal void FixAllAppearanceResources()
        {
            PdfCosDictionary apMap = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            if (apMap != null)
            {
                // Walks each appearance category (such as N, R, D) and fixes resources in every
                // dictionary found.
                foreach (string key in apMap.Keys)
                {
                    PdfCosName keyName = PdfNames.GetMatchingName(key);
                    PdfCosDictionary map = apMap[keyName] as PdfCosDictionary;

                    // Process normal appearance if exists.
                    if (map != null)
                    {
                        this.FixAppearanceResources(map);
                    }
                }
            }
        }

        /// <summary>
        /// Build appropriate transformation matrix to fit annotation.
        /// </summary>
        /// <returns>Transformation matrix to fit annotation.</returns>
        internal PdfCosArray BuildFitMatrix()
        {
            // Returns identity for rotation 0 or any unlisted angle. Translations shift the
            // rotated form back into the positive quadrant. Example: 90 degrees with width 20
            // gives [0 1 -1 0 20 0].
            PdfCosArray transformationMatrix = new PdfCosArray(new double[] { 1, 0, 0, 1, 0, 0 });

            int rotation = this.Rotation;
            switch (rotation)
            {
                case 90:
                case -270:
                    transformationMatrix = new PdfCosArray(new double[] { 0, 1, -1, 0, StandardRectangle.Width, 0 });
                    break;
                case 180:
                case -180:
                    transformationMatrix = new PdfCosArray(new double[] { -1, 0, 0, -1, StandardRectangle.Width, StandardRectangle.Height });
                    break;
                case 270:
                case -90:
                    transformationMatrix = new PdfCosArray(new double[] { 0, -1, 1, 0, 0, StandardRectangle.Height });
                    break;
                default:
                    break;
            }

            return transformationMatrix;
        }

        /// <summary>
        /// Fix annotation before writing.
        /// </summary>
        /// <param name="dictionary">Dictionary continaning annotation.</param>
        private void FixAppearanceResources(PdfCosDictionary dictionary)
        {
            // If this is an appearance stream...
            string subtype = dictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // A form stream is fixed directly. Otherwise the entry is treated as a state
            // dictionary, and only its direct children are fixed (one level deep).
            if (subtype == "/Form")
            {
                PdfCosDictionary resourcesMap = dictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourcesMap != null)
                {
                    PageCoordinateHelper.FinalizeFontSubsets(resourcesMap);
                }
            }
            else //... otherwise continue recursing.
            {
                string[] keys = dictionary.Keys;
                PdfCosName keyName = null;
                for (int i = 0; i < keys.Length; i++)
                {
                    keyName = PdfNames.GetMatchingName(keys[i]);
                    PdfCosDictionary map = dictionary[keyName] as PdfCosDictionary;
                    if (map != null)
                    {
                        PdfCosDictionary resourcesMap = map[PdfNames.Resources] as PdfCosDictionary;
                        if (resourcesMap != null)
                        {
                            PageCoordinateHelper.FinalizeFontSubsets(resourcesMap);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the given annotation flags bit.
        /// </summary>
        /// <param name="flag">Flag bit being extracted.</param>
        /// <returns>Weather the flag is set.</returns>
        private bool GetFlag(int flag)
        {
            int s = 0;
            PdfCosNumber num = this.annotationDictionary[PdfNames.F] as PdfCosNumber;
            if (num != null)
            {
                s = (int)num.Value;
            }

            // A flag is set only if all its bits are set. A missing /F reads as all flags clear.
            return (s & flag) == flag;
        }

        /// <summary>
        /// Set/unset the given annotation flags bit.
        /// </summary>
        /// <param name="flag">Flag bit to change.</param>
        /// <param name="enable">Weather to set the flag.</param>
        internal void SetFlag(int flag, bool enable)
        {
            PdfCosNumber num = this.annotationDictionary[PdfNames.F] as PdfCosNumber;
            if (num == null)
            {
                // Creates /F on first use so later bit edits have a number to change.
                num = new PdfCosNumber();
                this.annotationDictionary[PdfNames.F] = num;
            }

            // Other bits are preserved; only the given bit is set or cleared.
            int currentValue = (int)num.Value;
            if (enable)
            {
                currentValue |= flag;
            }
            else
            {
                currentValue &= ~flag;
            }

            num.Value = currentValue;
        }
    }
}
