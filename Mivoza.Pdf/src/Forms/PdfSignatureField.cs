using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.DigitalSignatures;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents PDF form field that may contain a digital signature or serve as a reserved signature area for a signature to be added later. 
    /// </summary>
	public class PdfSignatureField : PdfField
    {
        #region Fileds
        private PdfDigitalSignature signature;
        private PdfSignatureLockFieldAction lockFieldAction;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of the PdfSignatureField class.
        /// </summary>
        /// <param name="name">Name of the PdfSignatureField.</param>
        public PdfSignatureField(string name) : base(name)
        {
            // The public constructor builds a merged field-and-widget dictionary: field keys (FT,
            // T) and widget keys (Type, Subtype, Rect, F, BS) share one dictionary.
            this.InspectName(name);
            this.Type = PdfFieldType.Signature;

            this.CosFieldDictionary[PdfNames.FT] = PdfNames.Sig;
            this.CosFieldDictionary[PdfNames.T] = new PdfCosString(name);

            this.CosFieldDictionary[PdfNames.Type] = PdfNames.Annot;
            this.CosFieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            this.CosFieldDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            this.CosFieldDictionary[PdfNames.F] = new PdfCosNumber(4);

            PdfCosDictionary bs = new PdfCosDictionary();
            // Border style S (solid) with width 1.
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1);
            this.CosFieldDictionary[PdfNames.BS] = bs;

            // CurrentParent is derived from the finished dictionary, so this must follow every key
            // set above.
            this.CurrentParent = FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);

            this.InitField();
        }

        /// <summary>
        /// Wraps an existing dictionary. CurrentParent is derived only when track is true; a
        /// signature is read from V and a lock action from Lock only if they are dictionaries.
        /// </summary>
        internal PdfSignatureField(string name, PdfCosDictionary dictionary, bool track)
            : base(name)
        {
            this.Type = PdfFieldType.Signature;
            this.CosFieldDictionary = dictionary;
            PdfCosDictionary cosLock = this.CosFieldDictionary[PdfNames.Lock] as PdfCosDictionary;

            if (cosLock != null)
            {
                this.lockFieldAction = new PdfSignatureLockFieldAction(cosLock);
            }

            if (track)
            {
                this.CurrentParent = FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
            }

            PdfCosDictionary signatureDictionary = this.CosFieldDictionary[PdfNames.V] as PdfCosDictionary;

            if (signatureDictionary != null)
            {
                this.signature = new PdfDigitalSignature(signatureDictionary);
            }

            this.InitField();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets signature for the signature form field.
        /// </summary>
        public PdfDigitalSignature Signature
        {
            get
            {
                return this.signature;
            }
            // Setting null removes V; otherwise V is pointed at the signature's dictionary. Either
            // way the appearance is rebuilt at once.
            set
            {
                this.signature = value;

                if (this.signature == null)
                {
                    this.CosFieldDictionary[PdfNames.V] = null;
                }
                else
                {
                    this.CosFieldDictionary[PdfNames.V] = this.signature.SignatureDictionary;
                }

                this.CreateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the action for the signature lock form field.
        /// </summary>
        public PdfSignatureLockFieldAction LockFieldAction
        {
            get
            {
                return this.lockFieldAction;
            }
            // A null value removes the Lock entry; otherwise Lock references the action's own
            // dictionary, so later edits to the action show up in the field.
            set
            {
                this.lockFieldAction = value;

                if (this.lockFieldAction == null)
                {
                    this.CosFieldDictionary[PdfNames.Lock] = null;
                }
                else
                {
                    this.CosFieldDictionary[PdfNames.Lock] = this.lockFieldAction.CosDictionary;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Uses only the first widget and assumes it is a PdfSignatureWidget. With no signature the
        /// widget's normal appearance is cleared.
        /// </summary>
        protected internal override void CreateAppearance()
        {
            PdfSignatureWidget widget = this.Widgets[0] as PdfSignatureWidget;

            if (this.signature == null)
            {
                widget.NormalAppearance = null;
            }
            else
            {
                widget.BuildNormalAppearance();
            }
        }
        #endregion
    }
}
