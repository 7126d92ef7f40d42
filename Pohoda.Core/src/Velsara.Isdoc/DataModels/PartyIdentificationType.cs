using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// Identifications of a party: its number in the buyer's system, in a catalogue, and its company id.
    /// </summary>
    [XmlType("PartyIdentificationType", Namespace = IsdocConstants.Namespace)]
    public class PartyIdentificationType
    {
        public string UserID { get; set; }
        public string CatalogFirmIdentification { get; set; }
        public string ID { get; set; }
    }
}
