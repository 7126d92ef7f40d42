using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A free text with its language.
    /// </summary>
    [XmlType("NoteType", Namespace = IsdocConstants.Namespace)]
    public class NoteType
    {
        [XmlAttribute] public string languageID { get; set; }
        [XmlText] public string Value { get; set; }
    }
}
