namespace Mivoza.Pdf
{
    using System;

    /// <summary>
    /// Specifies style of outline item.
    /// </summary>
    [Flags]
    public enum PdfOutlineItemVisualStyle
    {
        /// <summary>
        /// Regular font is used to display outline item.
        /// </summary>
        Regular = 0,

        /// <summary>
        /// Italic font is used to display outline item.
        /// </summary>
        Italic = 1,

        /// <summary>
        /// Bold font is used to display outline item.
        /// </summary>
        Bold = 2
    }
}
