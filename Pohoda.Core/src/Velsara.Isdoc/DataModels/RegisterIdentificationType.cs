using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// Where a party is registered; each item is written under the element its ItemsElementName names.
    /// </summary>
    [XmlType("RegisterIdentificationType", Namespace = IsdocConstants.Namespace)]
    public class RegisterIdentificationType
    {
        [XmlElement("UserRegisterKeeper", typeof(string))]
        [XmlElement("RegisterKeepMethod", typeof(string))]
        [XmlElement("RegisterFileRef", typeof(string))]
        [XmlElement("Preformatted", typeof(string))]
        [XmlChoiceIdentifier(nameof(ItemsElementName))]
        public object[] Items { get; set; }

        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
    }
}
