/*
 * Offers a fixed list of ten document types, each paired with a shared display string, and keeps
 * the user's selected rows in a set. The section is treated as default when as many rows are
 * selected as are offered.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Filters.SectionModels
{
    public class BusinessPartnerDocumentListDocumentTypeFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// Each read builds a new list of new rows. Callers reading it twice get distinct
        /// instances, and any change made to a returned list is not kept.
        /// </summary>
        public List<DocumentTypeCheckRow> DocumentTypes =>
            new List<DocumentTypeCheckRow>()
            {
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.Invoice, SharedStrings.InvoiceTitle),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ExpenseCashTransaction,
                    SharedStrings.ExpenseCashTransaction),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.AdvanceInvoiceTaxDocument,
                    SharedStrings.AdvanceInvoiceTaxDocument),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.AdvanceInvoice, SharedStrings.AdvanceInvoice),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.IssuedOffer, SharedStrings.IssuedOfferTitle),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.IssueSlip, SharedStrings.IssueSlipTitle),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ReceiptCashTransaction,
                    SharedStrings.ReceiptCashTransaction),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ReceivedInvoice,
                    SharedStrings.IssuedInvoiceReversedName),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ReceivedOrder, SharedStrings.ReceivedOrderTitle),
                new DocumentTypeCheckRow(DocumentTypeForFilterEnum.SaleVoucher, SharedStrings.SaleVoucher)
            };

        public HashSet<DocumentTypeCheckRow> SelectedDocumentTypes { get; set; }

        /// <summary>
        /// Only the counts are compared: ten selected rows against the ten offered gives true and
        /// nine gives false, without checking which rows are in the set.
        /// </summary>
        public override bool IsDefault()
        {
            return DocumentTypes.Count == SelectedDocumentTypes.Count;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
