namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Document type a document template creates. The values are those of DocumentTypeEnum, which
    /// the template table's column holds; None (0) is a template for any type.
    /// </summary>
    public enum DocumentTemplateDocumentTypeEnum
    {
        None = 0,
        IssuedInvoice = DocumentTypeEnum.IssuedInvoice,
        AdvanceInvoice = DocumentTypeEnum.AdvanceInvoice
    }
}
