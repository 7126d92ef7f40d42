namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The kind of document; the number is the ISDOC code written to the XML.
    /// </summary>
    public enum DocumentTypeType
    {
        /// <summary>An invoice that is a tax document (code 1).</summary>
        Item1 = 1,
        Invoice = Item1,
        TaxDocument = Item1,

        /// <summary>An advance invoice, not a tax document (code 4).</summary>
        Proforma = 4
    }
}
