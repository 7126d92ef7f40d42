namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Specifies format when submitting form data.
    /// </summary>
    public enum PdfSubmitDataFormat
    {
        /// <summary>
        /// HyperText Markup Language format.
        /// </summary>
        HTML,

        /// <summary>
        /// Forms Data Format.
        /// </summary>
        FDF,

        /// <summary>
        /// XFDF Format.
        /// </summary>
        XFDF,

        /// <summary>
        /// Pdf format.
        /// </summary>
        Pdf,
    }
}
