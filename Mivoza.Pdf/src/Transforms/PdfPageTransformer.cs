namespace Mivoza.Pdf.Transforms
{
    using System;

    using Core.Cos;
    using Graphics.Operators;

    /// <summary>
    /// Represents page transform base class.
    /// </summary>
    public class PdfPageTransformer
    {
        private PdfPage page;

        /// <summary>
        /// Creates new instance of the transformer class.
        /// </summary>
        /// <param name="page">The page to transform.</param>
        public PdfPageTransformer(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            this.page = page;
        }

        /// <summary>
        /// Applies transform on page.
        /// </summary>
        /// <param name="pageTransform">The value to apply.</param>
        public void ApplyTransform(PdfPageTransform pageTransform)
        {
            // The context must be set before TransformContent runs, since the transform reads the page
            // content and resources from it.
            pageTransform.Context = this.page;
            pageTransform.TransformContent();
        }
    }
}
