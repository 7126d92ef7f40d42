/*
 * Models the root Invoice element that an XmlSerializer reads or writes, tying together the
 * parties, order references, delivery, lines, deposits, totals and payment means. Element names
 * come from property names unless an attribute overrides them. The nested types share the ISDOC
 * namespace.
 */
using System;
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// An ISDOC document (the Invoice element); properties are declared in the order of the format.
    /// </summary>
    [XmlRoot("Invoice", Namespace = IsdocConstants.Namespace)]
    [XmlType("Invoice", Namespace = IsdocConstants.Namespace)]
    public class IsdocInvoice
    {
        /// <summary>
        /// Written as the version attribute; new instances default to IsdocConstants.Version, and
        /// reading replaces it with the file's value.
        /// </summary>
        [XmlAttribute("version")] public string Version { get; set; } = IsdocConstants.Version;

        /// <summary>
        /// Not serialized itself; it reaches the XML only through DocumentTypeCode.
        /// </summary>
        [XmlIgnore] public DocumentTypeType DocumentType { get; set; }

        /// <summary>
        /// <see cref="DocumentType"/> as its ISDOC code.
        /// </summary>
        [XmlElement("DocumentType")]
        public string DocumentTypeCode
        {
            // Writes the enum's underlying integer, so a value of 2 is written as "2".
            get => ((int)DocumentType).ToString();
            // int.Parse throws on non-numeric text, and the cast accepts any integer, including
            // one with no named enum member.
            set => DocumentType = (DocumentTypeType)int.Parse(value);
        }

        public string ID { get; set; }
        public string UUID { get; set; }
        public string IssuingSystem { get; set; }
        /// <summary>
        /// The date data type writes only the day, so any time part is dropped.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime IssueDate { get; set; }
        [XmlElement(DataType = "date")] public DateTime TaxPointDate { get; set; }
        /// <summary>
        /// TaxPointDate is written only while this is true.
        /// </summary>
        [XmlIgnore] public bool TaxPointDateSpecified { get; set; }
        public bool VATApplicable { get; set; }
        public NoteType Note { get; set; }
        public string LocalCurrencyCode { get; set; }
        public string ForeignCurrencyCode { get; set; }
        public decimal CurrRate { get; set; }
        public decimal RefCurrRate { get; set; }
        public AccountingSupplierPartyType AccountingSupplierParty { get; set; }

        /// <summary>
        /// The customer.
        /// </summary>
        [XmlElement("AccountingCustomerParty", typeof(AccountingCustomerPartyType))]
        public object[] Items { get; set; }

        /// <summary>
        /// A null array is omitted; otherwise a wrapper named after the property holds one child
        /// per entry, for example OrderReferences containing OrderReference elements.
        /// </summary>
        [XmlArrayItem("OrderReference")] public OrderReferenceType[] OrderReferences { get; set; }
        public DeliveryType Delivery { get; set; }
        [XmlArrayItem("InvoiceLine")] public InvoiceLineType[] InvoiceLines { get; set; }
        [XmlArrayItem("NonTaxedDeposit")] public NonTaxedDepositType[] NonTaxedDeposits { get; set; }
        public TaxTotalType TaxTotal { get; set; }
        public LegalMonetaryTotalType LegalMonetaryTotal { get; set; }
        public PaymentMeansType PaymentMeans { get; set; }
    }
}
