namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Values are explicit bit patterns, not a sequence; never renumber them. VisibleNonPrintable
    /// is 0, the default.
    /// </summary>
    public enum PdfFieldWidgetVisibility
    {        
        /// <summary>
        /// Widget is visible and can print
        /// </summary>
        Visible = 4,

        /// <summary>
        /// Widget is hidden and can not print
        /// </summary>
        Hidden = 6,

        /// <summary>
        /// Widget is visible and can not print
        /// </summary>
        VisibleNonPrintable = 0,

        /// <summary>
        /// Widget is hidden but can print
        /// </summary>
        HiddenPrintable = 36,       
    }
}
