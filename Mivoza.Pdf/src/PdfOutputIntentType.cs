namespace Mivoza.Pdf
{
    /// <summary>
    /// Specifies output intent type.
    /// </summary>
    public enum PdfOutputIntentType 
    {
        /// <summary>
        /// PDF/X output intent.
        /// </summary>
        PdfX,

        /// <summary>
        /// PDF/A-1 output intent.
        /// </summary>
        PdfA1,

        /// <summary>
        /// Unknown output intent.
        /// </summary>
        Unknown
    }
}
