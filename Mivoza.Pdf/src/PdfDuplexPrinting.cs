namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents the paper handling option to use when printing.
    /// </summary>
    /// <remarks>It may be used by a printer to discover the initial page handling options for the printing dialog.</remarks>
    public enum PdfDuplexPrinting
    {
        /// <summary>
        /// No paper handling option specified.
        /// </summary>
        None,

        /// <summary>
        /// Print one-sided.
        /// </summary>
        Simplex,

        /// <summary>
        /// Two-sided printing with short-edge binding.
        /// </summary>
        DuplexFlipShortEdge,

        /// <summary>
        /// Two-sided printing with with long-edge binding.
        /// </summary>
        DuplexFlipLongEdge,
    }
}
