/*
 * Describes one batch or serial entry for XML serialization; the expiration date is written as a
 * date without time, and only when its Specified flag is true.
 */
using System;
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A batch or serial number of the delivered item.
    /// </summary>
    [XmlType("StoreBatchType", Namespace = IsdocConstants.Namespace)]
    public class StoreBatchType
    {
        public string Name { get; set; }
        [XmlElement(DataType = "date")] public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// Set to true, or ExpirationDate is left out of the XML.
        /// </summary>
        [XmlIgnore] public bool ExpirationDateSpecified { get; set; }
        public QuantityType Quantity { get; set; }
        public BatchOrSerialNumberType BatchOrSerialNumber { get; set; }
    }
}
