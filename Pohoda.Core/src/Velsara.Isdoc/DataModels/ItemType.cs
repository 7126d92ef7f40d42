/*
 * Describes the item a line delivers: its text, the seller's identification and its store batches.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The item a line delivers.
    /// </summary>
    [XmlType("ItemType", Namespace = IsdocConstants.Namespace)]
    public class ItemType
    {
        public string Description { get; set; }
        public SellersItemIdentificationType SellersItemIdentification { get; set; }
        /// <summary>
        /// Serialized as a StoreBatches element holding one StoreBatch per entry; a null array
        /// omits it.
        /// </summary>
        [XmlArrayItem("StoreBatch")] public StoreBatchType[] StoreBatches { get; set; }
    }
}
