namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents the page scaling option to use when printing.
    /// </summary>
    /// <remarks>It may be used by a printer to discover the initial page scaling option for the printing dialog.</remarks>
    public enum PdfPrintScaling
    {
        /// <summary>
        /// No page scaling.
        /// </summary>
        None,

        /// <summary>
        /// Application default page scaling.
        /// </summary>
        AppDefault
    }
}
