using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// Whether a store batch is a batch (B) or a serial number (S).
    /// </summary>
    [XmlType(Namespace = IsdocConstants.Namespace)]
    public enum BatchOrSerialNumberType
    {
        [XmlEnum("B")] Batch,
        [XmlEnum("S")] SerialNumber
    }
}
