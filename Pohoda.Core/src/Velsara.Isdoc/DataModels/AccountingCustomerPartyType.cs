/*
 * Wraps the customer's Party element for XML serialization in the ISDOC namespace; IsdocInvoice
 * carries it through Items.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The customer.
    /// </summary>
    [XmlType("AccountingCustomerPartyType", Namespace = IsdocConstants.Namespace)]
    public class AccountingCustomerPartyType
    {
        public PartyType Party { get; set; }
    }
}
