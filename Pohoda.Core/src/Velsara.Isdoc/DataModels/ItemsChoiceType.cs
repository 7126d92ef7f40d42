using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The element an item of <see cref="RegisterIdentificationType.Items"/> is written as.
    /// </summary>
    [XmlType(Namespace = IsdocConstants.Namespace, IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        Preformatted,
        RegisterFileRef,
        RegisterKeepMethod,
        UserRegisterKeeper
    }
}
