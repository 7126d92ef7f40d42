/*
 * Groups DocumentTypeEnum and RefundDocumentTypeEnum values by passing fixed sets of members to
 * In. The corrective-document set lists the same members as the issued-invoice set except plain
 * IssuedInvoice.
 */
using Velsara.Common.Constants.Enums;

namespace Velsara.Common.Extensions
{
    public static class DocumentTypeExtensions
    {
        public static bool IsAnyIssuedInvoiceType(this DocumentTypeEnum documentType) => documentType.In(DocumentTypeEnum.IssuedInvoice, DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument, DocumentTypeEnum.IssuedInvoiceCreditNote, DocumentTypeEnum.IssuedInvoiceDebitNote);

        public static bool IsAnyIssuedInvoiceCorrectiveDocumentType(this DocumentTypeEnum documentType) => documentType.In(DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument, DocumentTypeEnum.IssuedInvoiceCreditNote, DocumentTypeEnum.IssuedInvoiceDebitNote);

        public static bool IsSaleVoucherRefunded(this RefundDocumentTypeEnum refundDocumentType) => refundDocumentType.In(RefundDocumentTypeEnum.RefundedDocument, RefundDocumentTypeEnum.PartiallyRefundedDocument);

    }
}
