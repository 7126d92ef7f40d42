using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// How a line's VAT was computed: from the price without VAT (0) or from the price with VAT (1).
    /// </summary>
    [XmlType(Namespace = IsdocConstants.Namespace)]
    public enum VATCalculationMethodType
    {
        [XmlEnum("0")] InputScheme,
        [XmlEnum("1")] OutputScheme
    }
}
