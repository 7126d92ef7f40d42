/*
 * XML shape of an order reference: the id goes out as an attribute, and the order numbers and
 * issue date go out as elements.
 */
using System;
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A reference to an order the document settles.
    /// </summary>
    [XmlType("OrderReferenceType", Namespace = IsdocConstants.Namespace)]
    public class OrderReferenceType
    {
        [XmlAttribute] public string id { get; set; }
        public string SalesOrderID { get; set; }
        public string ExternalOrderID { get; set; }
        [XmlElement(DataType = "date")] public DateTime IssueDate { get; set; }
        /// <summary>
        /// XmlSerializer writes IssueDate only while this is true.
        /// </summary>
        [XmlIgnore] public bool IssueDateSpecified { get; set; }
    }
}
