namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Predefined action names.
    /// </summary>
    public enum PdfActionName
    {
        /// <summary>
        /// Go to next page.
        /// </summary>
        NextPage,

        /// <summary>
        /// Go to prev page.
        /// </summary>
        PrevPage,

        /// <summary>
        /// Go to first page.
        /// </summary>
        FirstPage,

        /// <summary>
        /// Go to last page.
        /// </summary>
        LastPage,

        /// <summary>
        /// Print the document.
        /// </summary>
        Print,
    }
}
