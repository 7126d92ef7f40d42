namespace Velsara.AresClient.Model
{
    /// <summary>
    /// A subject's contact data as the business register returns it.
    /// </summary>
    public class AresContactInfo
    {
        public string TaxId { get; set; }
        public string VatId { get; set; }
        public string BusinessName { get; set; }
        public string StreetName { get; set; }
        public int? HouseNumber { get; set; }
        public string OrientationNumber { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }

        /// <summary>
        /// The register answered with a subject, that is with its identification number.
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(TaxId);
    }
}
