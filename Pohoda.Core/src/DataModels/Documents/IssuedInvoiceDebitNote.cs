/*
 * Defines the debit-note kind of issued invoice, stored in the shared Invoice table, with its
 * invoice type set at construction and its document type fixed.
 */
using System.Runtime.Serialization;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.Documents
{
    [Table("Invoice")]
    public class IssuedInvoiceDebitNote : SlovakIssuedInvoiceCorrectiveTaxDocumentBase
    {
        public IssuedInvoiceDebitNote()
        {
            InvoiceType = InvoiceTypeEnum.IssuedInvoiceDebitNote;
        }

        /// <summary>
        /// Computed rather than stored, and left out of data-contract serialization.
        /// </summary>
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.IssuedInvoiceDebitNote;
    }
}
