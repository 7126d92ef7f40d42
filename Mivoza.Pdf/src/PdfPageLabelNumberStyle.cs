namespace Mivoza.Pdf
{
    /// <summary>
    /// Specifies numbering style for number ordinal part of the page label.
    /// </summary>
    public enum PdfPageLabelNumberStyle
    {
        /// <summary>
        /// Capital roman format for page labels range.
        /// </summary>
        UppercaseRoman,

        /// <summary>
        /// Roman format for page labels range.
        /// </summary>
        LowercaseRoman,

        /// <summary>
        /// Capital letters format for page labels range.
        /// </summary>
        UppercaseLetter,

        /// <summary>
        /// Letters format for page labels range.
        /// </summary>
        LowercaseLetter,

        /// <summary>
        /// Decimal arabic format for page labels range.
        /// </summary>
        Arabic,

        /// <summary>
        /// No number format for page labels range.
        /// </summary>
        None
    }
}
