/*
 * Wraps the delivery place's Party element for XML serialization in the ISDOC namespace.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The delivery place.
    /// </summary>
    [XmlType("DeliveryType", Namespace = IsdocConstants.Namespace)]
    public class DeliveryType
    {
        public PartyType Party { get; set; }
    }
}
