using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// An advance paid without tax that the document settles.
    /// </summary>
    [XmlType("NonTaxedDepositType", Namespace = IsdocConstants.Namespace)]
    public class NonTaxedDepositType
    {
        public string ID { get; set; }
        public string VariableSymbol { get; set; }
        public decimal DepositAmount { get; set; }
    }
}
