/*
 * Builds the default filter for the list of documents tied to a business partner. The base
 * provider makes the filter, then two sections are added if missing. The document type section
 * starts active with all ten document types in a fixed static list selected. The payment state
 * section starts active with paid, unpaid and overdue documents all shown, so the default view
 * hides nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.Providers;

public class BusinessPartnerDocumentListAgendaFilterProvider : AgendaFilterProviderBase<BusinessPartnerDocumentListAgendaFilterModel>
{
    /// <summary>
    /// Shared across all instances and built once; it holds the ten document types offered in the
    /// filter, each paired with its display title from SharedStrings.
    /// </summary>
    private static readonly List<DocumentTypeCheckRow> DocumentTypes = new List<DocumentTypeCheckRow>
    {
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.Invoice, SharedStrings.InvoiceTitle),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ExpenseCashTransaction, SharedStrings.ExpenseCashTransaction),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.AdvanceInvoiceTaxDocument, SharedStrings.AdvanceInvoiceTaxDocument),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.AdvanceInvoice, SharedStrings.AdvanceInvoice),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.IssuedOffer, SharedStrings.IssuedOfferTitle),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.IssueSlip, SharedStrings.IssueSlipTitle),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ReceiptCashTransaction, SharedStrings.ReceiptCashTransaction),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ReceivedInvoice, SharedStrings.IssuedInvoiceReversedName),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.ReceivedOrder, SharedStrings.ReceivedOrderTitle),
        new DocumentTypeCheckRow(DocumentTypeForFilterEnum.SaleVoucher, SharedStrings.SaleVoucher),
    };

    protected override BusinessPartnerDocumentListAgendaFilterModel CreateDefaultFilter(
        BusinessPartnerDocumentListAgendaFilterModel filter,
        FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        BusinessPartnerDocumentListAgendaFilterModel defaultFilter = base.CreateDefaultFilter(filter, agendaType);

        // Only a missing section gets this preset, so a saved type selection stays.
        if (defaultFilter.BusinessPartnerDocumentListDocumentTypeFilterSectionModel == null)
        {
            // ToHashSet builds a new set for each default filter, so changing one filter's
            // selection does not change the static DocumentTypes list or any other filter's set.
            defaultFilter.BusinessPartnerDocumentListDocumentTypeFilterSectionModel = new BusinessPartnerDocumentListDocumentTypeFilterSectionModel
            {
                IsActive = true,
                SelectedDocumentTypes = DocumentTypes.ToHashSet(),
            };
        }

        // All three payment states start visible, so the active section matches everything until
        // the user clears one.
        if (defaultFilter.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel = new BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel
            {
                IsActive = true,
                ArePaidDocumentsVisible = true,
                AreUnpaidDocumentsVisible = true,
                AreOverdueDocumentsVisible = true,
            };
        }

        return defaultFilter;
    }
}
