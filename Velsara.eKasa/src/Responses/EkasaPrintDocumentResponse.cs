namespace Velsara.eKasa.Responses
{
    /// <summary>
    /// Response to the print document request.
    /// </summary>
    public class EkasaPrintDocumentResponse : EkasaResponse
    {
        /// <summary>
        /// Gets or sets the document UID.
        /// </summary>
        public string DocumentUid { get; set; }

        /// <summary>
        /// Gets or sets the document OKP.
        /// </summary>
        public string DocumentOkp { get; set; }
    }
}
