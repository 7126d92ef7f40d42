namespace Mivoza.Pdf
{
    /// <summary>
    /// Specifies a type of relationship that the file attachment bears to its document structure element or its
    /// associated content stream resource.
    /// </summary>
    public enum PdfFileAttachmentRelationship
    {
        /// <summary>
        /// The source of the content, from which it is possible to access or derive all or part of the content.
        /// </summary>
        Source,

        /// <summary>
        /// Data used as input for processes (for example, XSLT).
        /// </summary>
        Data,

        /// <summary>
        /// Alternative representation of the parent content (for example, a spoken language translation, a high resolution image).
        /// </summary>
        Alternative,

        /// <summary>
        /// Supplemental representation of the parent content, which might not be easily renderable within the PDF consumer application.
        /// </summary>
        Supplement,

        /// <summary>
        /// Data in an unknown relationship to the PDF content (to be interpreted only by user or PDF consumer awareness).
        /// </summary>
        Unspecified
    }
}
