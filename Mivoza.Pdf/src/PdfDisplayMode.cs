namespace Mivoza.Pdf
{
    /// <summary>
    /// Specifies how PDF viewer will display document.
    /// </summary>
    /// <remarks>
    ///  The specific viewer image depends on the operating system
    /// or device and its user interface.
    /// </remarks>
    public enum PdfDisplayMode
    {
        /// <summary>
        /// PDF viewer will open document with neither outlines nor thumbnails visible.
        /// </summary>
        UseNone,

        /// <summary>
        /// PDF viewer will open document and show outlines.
        /// </summary>
        UseOutlines,

        /// <summary>
        /// PDF viewer will open document and show thumbnails.
        /// </summary>
        UseThumbs,

        /// <summary>
        /// PDF viewer will open document in full screen mode.
        /// </summary>
        FullScreen,

        /// <summary>
        /// PDF viewer will open document and show optional content groups.
        /// </summary>
        UseOC,

        /// <summary>
        /// PDF viewer will open document and show embedded file attachments.
        /// </summary>
        UseAttachments,
    }
}
