using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents PDF transparency group.
	/// </summary>
    public class PdfTransparencyGroup : PdfGroupXObject
    {
        private PdfColorSpace colorSpace;

        /// <summary>
        /// Initialized new instance of PdfTransparencyGroup class.
        /// </summary>
        public PdfTransparencyGroup()
        {
            // The base constructor has already set /Type /Group before this line adds /S
            // /Transparency.
            this.cosGroup[PdfNames.S] = PdfNames.Transparency;
        }

        internal PdfTransparencyGroup(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            // /CS is optional, so a group without it keeps a null ColorSpace.
            PdfCosObject cs = cosDictionary[PdfNames.CS];
            if (cs != null)
            {
                this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the group's colorspace.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return this.colorSpace; }
            set
            {
                this.colorSpace = value;
                // Assigning null stores null under /CS instead of leaving the old entry in place.
                if (this.colorSpace != null)
                {
                    this.cosGroup[PdfNames.CS] = this.colorSpace.FileObject;
                }
                else
                {
                    this.cosGroup[PdfNames.CS] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether or not the transparency group is isolated.
        /// </summary>
        public bool Isolated
        {
            get 
            {
                return this.cosGroup.GetKeyValueAsBool(PdfNames.I, false); 
            }
            set
            {
                // Always writes an explicit boolean, even false, so after any assignment the key
                // is present.
                this.cosGroup[PdfNames.I] = new PdfCosBoolean(value);        
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether or not the transparency group has a knockout effect.
        /// </summary>
        public bool Knockout
        {
            get
            {
                return this.cosGroup.GetKeyValueAsBool(PdfNames.K, false);
            }
            set
            {
                this.cosGroup[PdfNames.K] = new PdfCosBoolean(value);               
            }
        }

        #endregion
    }
}
