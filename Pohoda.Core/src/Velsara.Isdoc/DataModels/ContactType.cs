using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A contact person of a party.
    /// </summary>
    [XmlType("ContactType", Namespace = IsdocConstants.Namespace)]
    public class ContactType
    {
        public string Name { get; set; }
        public string Telephone { get; set; }
        public string ElectronicMail { get; set; }
    }
}
