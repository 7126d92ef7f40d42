/*
 * Carries one image replacement request between PdfReplaceImageTransform and its event handler.
 * The old image and its resource name go in, and the handler's choices come back through NewImage
 * and NewImageID. Setting either of them marks the request as changed, and that flag is what the
 * transform checks before acting.
 */
namespace Mivoza.Pdf.Transforms
{
    using System;

    using Content;
    using Core;
    using Core.Cos;
    using Graphics;

    /// <summary>
    /// Represents PdfReplaceImageTransform event argument.
    /// </summary>
    public class PdfReplaceImageEventArgs : EventArgs
    {
        private PdfVisualImage oldImage;
        private PdfCosName oldImageId;
        private bool changed;
        private PdfImage newImage;
        private PdfCosName newImageId;

        internal PdfReplaceImageEventArgs(PdfVisualImage oldImage, PdfCosName oldImageId)
        {
            this.oldImage = oldImage;
            this.oldImageId = oldImageId;
            // The new name defaults to the old one, so setting only NewImage replaces the image
            // under its existing name.
            this.newImageId = oldImageId;
            this.changed = false;
        }

        /// <summary>
        /// Gets source image object.
        /// </summary>
        public PdfVisualImage OldImage
        {
            get { return this.oldImage; }
        }

        /// <summary>
        /// Gets source image resource name.
        /// </summary>
        public PdfCosName OldImageID
        {
            get { return this.oldImageId; }
        }

        internal bool IsChanged
        {
            get
            {
                return this.changed;
            }

            set
            {
                this.changed = value;
            }
        }

        /// <summary>
        /// Gets or sets new image object.
        /// </summary>
        public PdfImage NewImage
        {
            get { return this.newImage; }
            set
            {
                this.newImage = value;
                // Setting null still counts as a change; the transform then removes the image.
                this.changed = true;
            }
        }

        /// <summary>
        /// Gets or sets new image resource name.
        /// </summary>
        public PdfCosName NewImageID
        {
            get { return this.newImageId; }
            set
            {
                // A null name is rejected because the transform stores the new image under this
                // name.
                if (value == null)
                {
                    throw new ArgumentNullException("NewImageID");
                }

                this.newImageId = value;
                this.changed = true;
            }
        }
    }
}
