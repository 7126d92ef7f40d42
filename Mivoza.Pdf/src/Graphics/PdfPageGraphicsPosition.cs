namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// UnderExistingPageContent is 0, so an unset position means under, not over.
    /// </summary>
    public enum PdfPageGraphicsPosition
    {
        /// <summary>
        /// Graphics layer is located under the existing page content.
        /// </summary>         
        UnderExistingPageContent,

        /// <summary>
        /// Graphics layer is located over the existing page content.
        /// </summary>
        OverExistingPageContent
    }
}
