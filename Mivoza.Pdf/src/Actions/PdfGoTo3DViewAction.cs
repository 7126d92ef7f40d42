using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Annotations;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents GoTo3DView PDF action.
    /// </summary>
    public class PdfGoTo3DViewAction :
        PdfAction
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfGoTo3DViewAction"/> class.
        /// </summary>
        public PdfGoTo3DViewAction()
        {
            // The GoTo3DView constructor tags /S so CreateAction recognises the dictionary when it
            // is read back.
            this.CosAction[PdfNames.S] = PdfNames.GoTo3DView;
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfGoTo3DViewAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        internal PdfGoTo3DViewAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
        }

        /// <summary>
        /// Gets or sets the 3D view to set for the target 3D content.
        /// The value is null for no changes to views.
        /// </summary>
        public Pdf3DView View
        {
            get
            {
                return view;
            }
            set
            {
                view = value;
                if (value != null)
                {
                    // View, ViewIndex and ViewName all share the single /V key, so setting one of
                    // them replaces whatever another set.
                    this.CosAction[PdfNames.V] = value.CosDictionary;
                }
                else
                {
                    this.CosAction[PdfNames.V] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the 3D view position to set for the target 3D content.
        ///An integer value of 0 or greater to identify the specific 3D view.
        ///Default value: -1.
        ///A negative value removes this entry.
        /// </summary>
        public int ViewIndex
        {
            get
            {
                // Returns -1 when /V is missing or is not a number, for example when it holds a
                // view dictionary or a name.
                return this.CosAction.GetIntValue("/V", -1);
            }
            set
            {
                // A negative value deletes /V, which also discards any View or ViewName stored
                // there.
                if (value >= 0)
                {
                    this.CosAction[PdfNames.V] = new PdfCosNumber(value);
                }
                else
                {
                    this.CosAction[PdfNames.V] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the 3D view to set for the target 3D content.
        ///The values /F, /L, /N, /P and /D are stored as names, any other value is stored as a string naming a 3D view.
        ///Default value: empty string.
        ///Setting null removes the entry.
        /// </summary>
        public string ViewName
        {
            get
            {
                return this.CosAction.GetStringValue("/V", "");
            }
            set
            {
                if (value != null)
                {
                    // Only these five names are written as PDF names; anything else, such as
                    // "Front", is written as a string.
                    if ((value == "/F")
                        || (value == "/L")
                        || (value == "/N")
                        || (value == "/P")
                        || (value == "/D"))
                    {
                        this.CosAction[PdfNames.V] = new PdfCosName(value);
                    }
                    else
                    {
                        this.CosAction[PdfNames.V] = new PdfCosString(value);
                    }
                }
                else
                {
                    this.CosAction[PdfNames.V] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the target 3D annotation.
        ///Default value: null.
        /// </summary>
        public Pdf3DAnnotation TargetAnnotation
        {
            get
            {
                return targetAnnotation;
            }
            set
            {
                targetAnnotation = value;
                if (targetAnnotation != null)
                {
                    // Only the cached annotation object is updated here; when loaded from a
                    // dictionary this property starts as null, even if /TA is present.
                    CosAction[PdfNames.TA] = targetAnnotation.AnnotationDictionary;
                }
                else
                {
                    CosAction[PdfNames.TA] = null;
                }
            }
        }

        private Pdf3DView view;
        private Pdf3DAnnotation targetAnnotation;
    }
}
