/*
 * Maps view model types to agenda types and document types, and maps each back again, so callers
 * can work out which screen belongs to which agenda or document kind. The two agenda maps are
 * built lazily on first access. The two document-type maps are built once in the constructor from
 * a single table, so they always stay exact inverses of each other. Every lookup throws
 * KeyNotFoundException for a key it does not know and never returns a fallback. Types are matched
 * exactly, so a subclass of a listed view model is not found.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Core.ViewModels.ItemTemplates;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.Services.AgendaTypeResolver
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class AgendaTypeResolver : IAgendaTypeResolver
    {
        /// <summary>
        /// Backing field for the list-view-model map below; it stays null until the property is
        /// first read.
        /// </summary>
        private Dictionary<Type, AgendaTypeEnum> agendaTypeByListViewModelType;

        /// <summary>
        /// One list view model per agenda, and all twelve agenda values here are distinct. That is
        /// what lets GetViewModelByAgendaType reverse this map without ambiguity, so adding a
        /// second list view model for an existing agenda would make that reverse lookup depend on
        /// entry order.
        /// </summary>
        private Dictionary<Type, AgendaTypeEnum> AgendaTypeByListViewModelType => agendaTypeByListViewModelType ??=
            new()
            {
                { typeof(IssuedInvoiceListViewModel), AgendaTypeEnum.IssuedInvoice },
                { typeof(AdvanceInvoiceListViewModel), AgendaTypeEnum.AdvanceInvoice },
                { typeof(AdvanceInvoiceTaxDocumentListViewModel), AgendaTypeEnum.AdvanceInvoiceTaxDocument },
                { typeof(IssueSlipListViewModel), AgendaTypeEnum.IssueSlip },
                { typeof(ReceivedOrderListViewModel), AgendaTypeEnum.ReceivedOrder },
                { typeof(CashTransactionListViewModel), AgendaTypeEnum.CashTransaction },
                { typeof(SaleVoucherListViewModel), AgendaTypeEnum.SaleVoucher },
                { typeof(ReceivedInvoiceListViewModel), AgendaTypeEnum.ReceivedInvoice },
                { typeof(ItemTemplateListViewModel), AgendaTypeEnum.ItemTemplate },
                { typeof(DocumentTemplateListViewModel), AgendaTypeEnum.DocumentTemplate },
                { typeof(BusinessPartnerListViewModel), AgendaTypeEnum.BusinessPartner },
                { typeof(IssuedOfferListViewModel), AgendaTypeEnum.IssuedOffer }
            };

        private Dictionary<Type, AgendaTypeEnum> agendaTypeByViewModelType;

        /// <summary>
        /// Detail view models, unlike list view models, map many-to-one. For example, the credit
        /// note, debit note and corrective tax document view models all resolve to IssuedInvoice,
        /// and both receipt and expense cash transactions resolve to CashTransaction. This map
        /// therefore cannot be reversed.
        /// </summary>
        private Dictionary<Type, AgendaTypeEnum> AgendaTypeByViewModelType => agendaTypeByViewModelType ??=
            new()
            {
                { typeof(IssuedInvoiceViewModel), AgendaTypeEnum.IssuedInvoice },
                { typeof(IssuedInvoiceCorrectiveTaxDocumentViewModel), AgendaTypeEnum.IssuedInvoice },
                { typeof(IssuedInvoiceCreditNoteViewModel), AgendaTypeEnum.IssuedInvoice },
                { typeof(IssuedInvoiceDebitNoteViewModel), AgendaTypeEnum.IssuedInvoice },
                { typeof(ReceivedInvoiceViewModel), AgendaTypeEnum.ReceivedInvoice },
                { typeof(AdvanceInvoiceViewModel), AgendaTypeEnum.AdvanceInvoice },
                { typeof(AdvanceInvoiceTaxDocumentViewModel), AgendaTypeEnum.AdvanceInvoiceTaxDocument },
                { typeof(IssueSlipViewModel), AgendaTypeEnum.IssueSlip },
                { typeof(ReceivedOrderViewModel), AgendaTypeEnum.ReceivedOrder },
                { typeof(IssuedOfferViewModel), AgendaTypeEnum.IssuedOffer },
                { typeof(ReceiptCashTransactionViewModel), AgendaTypeEnum.CashTransaction },
                { typeof(ExpenseCashTransactionViewModel), AgendaTypeEnum.CashTransaction },
                { typeof(SaleVoucherViewModel), AgendaTypeEnum.SaleVoucher },
                { typeof(ItemTemplateViewModel), AgendaTypeEnum.ItemTemplate },
                { typeof(DocumentTemplateViewModel), AgendaTypeEnum.DocumentTemplate },
                { typeof(BusinessPartnerViewModel), AgendaTypeEnum.BusinessPartner }
            };

        /// <summary>
        /// Built in the constructor as the inverse of documentTypeByDetailViewModelType; immutable,
        /// so the pair cannot drift apart after construction.
        /// </summary>
        private readonly IImmutableDictionary<DocumentTypeEnum, Type> detailViewModelTypeByDocumentType;
        private readonly IImmutableDictionary<Type, DocumentTypeEnum> documentTypeByDetailViewModelType;

        public AgendaTypeResolver()
        {
            // Each of the thirteen document types appears once, so inverting this table cannot
            // collide. A second view model for an already listed document type would make the
            // inversion below throw during construction. Template and business partner view models
            // are absent, so GetDocumentTypeEnumByDetailViewModel throws for them, while
            // GetAgendaTypeByDetailViewModel still resolves them.
            Dictionary<Type, DocumentTypeEnum> documentTypeByDetailViewModelTypeRaw =
                new()
                {
                    { typeof(IssuedInvoiceViewModel), DocumentTypeEnum.IssuedInvoice },
                    { typeof(IssuedInvoiceCorrectiveTaxDocumentViewModel), DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument },
                    { typeof(IssuedInvoiceCreditNoteViewModel), DocumentTypeEnum.IssuedInvoiceCreditNote },
                    { typeof(IssuedInvoiceDebitNoteViewModel), DocumentTypeEnum.IssuedInvoiceDebitNote },
                    { typeof(ReceivedInvoiceViewModel), DocumentTypeEnum.ReceivedInvoice },
                    { typeof(AdvanceInvoiceViewModel), DocumentTypeEnum.AdvanceInvoice },
                    { typeof(AdvanceInvoiceTaxDocumentViewModel), DocumentTypeEnum.AdvanceInvoiceTaxDocument },
                    { typeof(IssueSlipViewModel), DocumentTypeEnum.IssueSlip },
                    { typeof(ReceivedOrderViewModel), DocumentTypeEnum.ReceivedOrder },
                    { typeof(IssuedOfferViewModel), DocumentTypeEnum.IssuedOffer },
                    { typeof(ReceiptCashTransactionViewModel), DocumentTypeEnum.ReceiptCashTransaction },
                    { typeof(ExpenseCashTransactionViewModel), DocumentTypeEnum.ExpenseCashTransaction },
                    { typeof(SaleVoucherViewModel), DocumentTypeEnum.SaleVoucher }
                };
            documentTypeByDetailViewModelType =
                documentTypeByDetailViewModelTypeRaw.ToImmutableDictionary();
            // Swaps key and value, e.g. DocumentTypeEnum.ReceiptCashTransaction ->
            // ReceiptCashTransactionViewModel.
            detailViewModelTypeByDocumentType = documentTypeByDetailViewModelTypeRaw
                .ToImmutableDictionary(x => x.Value, x => x.Key);
        }

        public AgendaTypeEnum GetAgendaTypeByDetailViewModel(Type detailViewModelType)
        {
            // The indexer throws KeyNotFoundException for any type not listed, including
            // subclasses of listed types.
            return AgendaTypeByViewModelType[detailViewModelType];
        }

        public Type GetViewModelByAgendaType(AgendaTypeEnum agendaType)
        {
            // Needed because FirstOrDefault over KeyValuePair entries returns a default pair whose
            // Key is null. Without this check, an unmapped agenda would silently yield null
            // instead of throwing. The check and the lookup each scan every entry.
            if (!AgendaTypeByListViewModelType.ContainsValue(agendaType))
            {
                throw new KeyNotFoundException($"Key for value {agendaType} was not found.");
            }

            // Since the agenda values are distinct, the first match is the only match. For
            // example, CashTransaction yields CashTransactionListViewModel.
            return AgendaTypeByListViewModelType.FirstOrDefault(x => x.Value == agendaType).Key;
        }

        public Type GetDetailViewModelByDocumentTypeEnum(DocumentTypeEnum documentType)
        {
            // Throws KeyNotFoundException for document types missing from the constructor table.
            return detailViewModelTypeByDocumentType[documentType];
        }

        public DocumentTypeEnum GetDocumentTypeEnumByDetailViewModel(Type detailViewModelType)
        {
            // Uses the exact runtime type; passing a base or derived type throws
            // KeyNotFoundException.
            return documentTypeByDetailViewModelType[detailViewModelType];
        }
    }
}
