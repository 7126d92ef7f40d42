using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The name of a party.
    /// </summary>
    [XmlType("PartyNameType", Namespace = IsdocConstants.Namespace)]
    public class PartyNameType
    {
        public string Name { get; set; }
    }
}
