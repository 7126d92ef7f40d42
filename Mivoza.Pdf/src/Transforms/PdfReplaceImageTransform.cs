/*
 * Lets a caller replace or remove the images drawn by a page's content. Each image XObject display
 * operator raises ReplaceImage with its resource name and, if DecodeOldImage is set, the decoded
 * image. After the handler returns, the transform rewrites the XObject resource dictionary and the
 * operator according to what the handler set. All other operators pass through unchanged.
 */
namespace Mivoza.Pdf.Transforms
{
    using System;
    using System.Collections.Generic;

    using Core;
    using Core.Cos;
    using Content;
    using Graphics;
    using Graphics.Operators;
    using Imaging;

    /// <summary>
    /// Represents transform that replaces images in page content.
    /// </summary>
    public class PdfReplaceImageTransform : PdfPageTransform
    {
        private bool decodeOldImage;

        /// <summary>
        /// Creates new instance of transformer.
        /// </summary>
        public PdfReplaceImageTransform()
        {
            // False by default, so handlers get a null OldImage unless decoding is requested.
            this.decodeOldImage = false;
        }

        /// <summary>
        /// Occurs when image is about to replace.
        /// </summary>
        public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage;

        /// <summary>
        /// Gets/sets value indicating whether to decode old image.
        /// </summary>
        public bool DecodeOldImage
        {
            get
            {
                return this.decodeOldImage;
            }

            set
            {
                this.decodeOldImage = value;
            }
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            PdfDisplayImageXObjectOperator op = input as PdfDisplayImageXObjectOperator;

            if (op != null)
            {
                // Without a Resources or XObject dictionary, no event is raised and the operator
                // is kept.
                PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;

                    if (xobjects != null)
                    {
                        PdfCosStream imageStream = xobjects[op.ImageID] as PdfCosStream;

                        // The event is still raised when the name has no stream entry; OldImage is
                        // then null.
                        PdfVisualImage oldImage = imageStream != null ? (this.decodeOldImage ? PdfImageDecoder.Decode(imageStream, true) : null) : null;

                        if (this.ReplaceImage != null)
                        {
                            PdfReplaceImageEventArgs e = new PdfReplaceImageEventArgs(oldImage, op.ImageID);

                            this.ReplaceImage(this, e);

                            if (e.IsChanged)
                            {
                                if (e.NewImage != null)
                                {
                                    // The image is stored under NewImageID, which equals the old
                                    // name unless the handler set it. When the name differs, the
                                    // old entry stays in the resources.
                                    xobjects[e.NewImageID] = e.NewImage.CosStream;
                                    input = new PdfDisplayImageXObjectOperator(e.NewImageID);
                                }
                                else
                                {
                                    // A NewImage of null removes both the drawing operator and the
                                    // resource entry.
                                    input = null;
                                    xobjects[op.ImageID] = null;
                                }
                            }
                        }
                    }
                }
            }

            if (input != null)
            {
                output.Add(input);
            }
        }
    }
}
