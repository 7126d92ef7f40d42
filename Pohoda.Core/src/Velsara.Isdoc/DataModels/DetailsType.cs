using System;
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The details of a payment: due date, the account to pay to and its symbols.
    /// </summary>
    [XmlType("DetailsType", Namespace = IsdocConstants.Namespace)]
    public class DetailsType
    {
        [XmlElement(DataType = "date")] public DateTime PaymentDueDate { get; set; }
        [XmlIgnore] public bool PaymentDueDateSpecified { get; set; }
        public string ID { get; set; }
        public string BankCode { get; set; }
        public string Name { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string VariableSymbol { get; set; }
        public string ConstantSymbol { get; set; }
        public string SpecificSymbol { get; set; }
    }
}
