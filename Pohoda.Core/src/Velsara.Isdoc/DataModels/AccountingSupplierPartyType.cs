/*
 * Wraps the supplier's Party element for XML serialization in the ISDOC namespace, as
 * IsdocInvoice.AccountingSupplierParty.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The supplier.
    /// </summary>
    [XmlType("AccountingSupplierPartyType", Namespace = IsdocConstants.Namespace)]
    public class AccountingSupplierPartyType
    {
        public PartyType Party { get; set; }
    }
}
