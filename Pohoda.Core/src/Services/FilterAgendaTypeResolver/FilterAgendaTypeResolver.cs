/*
 * Maps screen, document and filter types to filter agenda enum values, and maps agenda values to
 * the filter model or filter view model type that serves them, in both directions. Each public
 * method reads one of seven private dictionaries. A dictionary is built the first time its
 * property is read and is then reused by the same instance. Forward lookups use the dictionary
 * indexer and throw KeyNotFoundException for any key not listed. The two reverse lookups scan the
 * values, and the two Try methods fall back to the generic transfer agenda. Every agenda value
 * that a forward map or fallback can return has an entry in AgendaFilterTypeByAgendaType, so any
 * result can be passed on to GetAgendaFilterTypeByAgendaType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.FilterAgendaTypeResolver
{
    /// <summary>
    /// Its only state is the lookup tables, and they depend on nothing passed in, so every instance
    /// answers each query the same way.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class FilterAgendaTypeResolver : IFilterAgendaTypeResolver
    {
        /// <summary>
        /// Each backing field stays null until its property below is first read. The ??= then
        /// builds the dictionary once, and later reads return the stored instance.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> agendaTypeByListViewModelType;
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> itemTemplateTransferAgendaTypeByDocumentType;
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> registrationNumberTransferAgendaTypeByDocumentType;

        /// <summary>
        /// These two fields mirror the two document-type fields above, but are keyed by the
        /// document view model that owns the transfer screen.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> itemTemplateTransferAgendaTypeByParentViewModelType;
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> registrationNumberTransferAgendaTypeByParentViewModelType;

        /// <summary>
        /// Keyed by filter view model type. GetAgendaFilterViewModelTypeByAgendaType also reads it
        /// backwards, by value.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> agendaTypeByFilterViewModelType;
        /// <summary>
        /// The only table keyed by the enum. GetAgendaFilterTypeByAgendaType reads it forwards, and
        /// GetAgendaTypeByAgendaFilterType reads it backwards, by value.
        /// </summary>
        private Dictionary<Core.DataModels.Enums.FilterAgendaTypeEnum, Type> agendaFilterTypeByAgendaType;

        /// <summary>
        /// Each list screen maps to its own agenda. The item template picker maps to the generic
        /// ItemTemplateTransfer agenda, and the registration number transfer view model maps to
        /// RegistrationNumberTransfer, not to the per-document variants. Cash transactions use one
        /// CashTransaction value here, with no receipt or expense split. Keys are compared as exact
        /// Type objects, so a subclass of a listed view model is not found.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> AgendaTypeByListViewModelType => agendaTypeByListViewModelType ??= new()
        {
            { typeof(ViewModels.Documents.IssuedInvoice.IssuedInvoiceListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedInvoice },
            { typeof(ViewModels.Documents.AdvanceInvoice.AdvanceInvoiceListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.AdvanceInvoice },
            { typeof(ViewModels.Documents.AdvanceInvoiceTaxDocuments.AdvanceInvoiceTaxDocumentListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.AdvanceInvoiceTaxDocument },
            { typeof(ViewModels.Documents.IssueSlips.IssueSlipListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssueSlip },
            { typeof(ViewModels.Documents.ReceivedOrders.ReceivedOrderListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ReceivedOrder },
            { typeof(ViewModels.Documents.CashTransactions.CashTransactionListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.CashTransaction },
            { typeof(ViewModels.Documents.SaleVoucher.SaleVoucherListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.SaleVoucher },
            { typeof(ViewModels.Documents.IssuedOffers.IssuedOfferListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedOffer },
            { typeof(ViewModels.ItemTemplates.ItemTemplateListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplate },
            { typeof(ViewModels.DocumentTemplates.DocumentTemplateListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.DocumentTemplate },
            { typeof(ViewModels.BusinessPartners.BusinessPartnerListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.BusinessPartner },
            { typeof(ViewModels.ItemTemplates.ItemTemplatePickerViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransfer },
            { typeof(ViewModels.ItemTemplates.ItemTemplateRegistrationNumberTransferViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransfer },
            { typeof(ViewModels.Documents.ReceivedInvoice.ReceivedInvoiceListViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ReceivedInvoice },
            { typeof(ViewModels.BusinessPartners.BusinessPartnerDocumentListChildViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.BusinessPartnerDocumentListChildViewModel },
        };
        /// <summary>
        /// The four issued invoice classes (plain, corrective tax document, credit note and debit
        /// note) all map to ItemTemplateTransferForInvoice, so they share one transfer agenda.
        /// Every other document class gets its own value, and receipt and expense cash transactions
        /// are kept apart. Example: typeof(DataModels.Documents.IssuedInvoiceCreditNote) resolves
        /// to ItemTemplateTransferForInvoice.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> ItemTemplateTransferAgendaTypeByDocumentType => itemTemplateTransferAgendaTypeByDocumentType ??= new()
        {
            { typeof(DataModels.Documents.IssuedInvoice), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(DataModels.Documents.IssuedInvoiceCreditNote), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(DataModels.Documents.IssuedInvoiceDebitNote), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(DataModels.Documents.AdvanceInvoice), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoice },
            { typeof(DataModels.Documents.AdvanceInvoiceTaxDocument), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoiceTaxDocument },
            { typeof(DataModels.Documents.IssueSlip), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForIssueSlip },
            { typeof(DataModels.Documents.ReceivedOrder), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceivedOrder },
            { typeof(DataModels.Documents.IssuedOffer), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForIssuedOffer },
            { typeof(DataModels.Documents.ReceiptCashTransaction), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceiptCashTransaction },
            { typeof(DataModels.Documents.ExpenseCashTransaction), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction },
            { typeof(DataModels.Documents.SaleVoucher), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForSaleVoucher },
            { typeof(DataModels.Documents.ReceivedInvoice), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice },
        };
        /// <summary>
        /// This table has the same layout as the item template table, but AdvanceInvoice and
        /// AdvanceInvoiceTaxDocument have no entry.
        /// GetRegistrationNumberTransferAgendaTypeByDocumentType therefore throws
        /// KeyNotFoundException for those two document classes.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> RegistrationNumberTransferAgendaTypeByDocumentType => registrationNumberTransferAgendaTypeByDocumentType ??= new()
        {
            { typeof(DataModels.Documents.IssuedInvoice), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(DataModels.Documents.IssuedInvoiceCreditNote), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(DataModels.Documents.IssuedInvoiceDebitNote), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(DataModels.Documents.IssueSlip), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForIssueSlip },
            { typeof(DataModels.Documents.ReceivedOrder), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedOrder },
            { typeof(DataModels.Documents.ReceiptCashTransaction), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceiptCashTransaction },
            { typeof(DataModels.Documents.ExpenseCashTransaction), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction },
            { typeof(DataModels.Documents.SaleVoucher), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForSaleVoucher },
            { typeof(DataModels.Documents.IssuedOffer), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForIssuedOffer },
            { typeof(DataModels.Documents.ReceivedInvoice), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice },
        };
        /// <summary>
        /// Gives the same results as ItemTemplateTransferAgendaTypeByDocumentType, keyed by the
        /// document's view model instead of its data class. Example:
        /// ExpenseCashTransactionViewModel gives ItemTemplateTransferForExpenseCashTransaction, the
        /// value that ExpenseCashTransaction gets in the document table.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> ItemTemplateTransferAgendaTypeByParentViewModelType => itemTemplateTransferAgendaTypeByParentViewModelType ??= new()
        {
            { typeof(ViewModels.Documents.IssuedInvoice.IssuedInvoiceViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice },
            { typeof(ViewModels.Documents.AdvanceInvoice.AdvanceInvoiceViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoice },
            { typeof(ViewModels.Documents.AdvanceInvoiceTaxDocuments.AdvanceInvoiceTaxDocumentViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoiceTaxDocument },
            { typeof(ViewModels.Documents.IssueSlips.IssueSlipViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForIssueSlip },
            { typeof(ViewModels.Documents.ReceivedOrders.ReceivedOrderViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceivedOrder },
            { typeof(ViewModels.Documents.CashTransactions.ReceiptCashTransaction.ReceiptCashTransactionViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceiptCashTransaction },
            { typeof(ViewModels.Documents.CashTransactions.ExpenseCashTransaction.ExpenseCashTransactionViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction },
            { typeof(ViewModels.Documents.SaleVoucher.SaleVoucherViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForSaleVoucher },
            { typeof(ViewModels.Documents.IssuedOffers.IssuedOfferViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForIssuedOffer },
            { typeof(ViewModels.Documents.ReceivedInvoice.ReceivedInvoiceViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice },
        };
        /// <summary>
        /// Gives the same results as RegistrationNumberTransferAgendaTypeByDocumentType, keyed by
        /// view model. There are no advance invoice view models here. The throwing getter fails for
        /// them, and TryGetRegistrationNumberTransferAgendaTypeByParentViewModelType returns the
        /// generic RegistrationNumberTransfer instead.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> RegistrationNumberTransferAgendaTypeByParentViewModelType => registrationNumberTransferAgendaTypeByParentViewModelType ??= new()
        {
            { typeof(ViewModels.Documents.IssuedInvoice.IssuedInvoiceViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice },
            { typeof(ViewModels.Documents.IssueSlips.IssueSlipViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForIssueSlip },
            { typeof(ViewModels.Documents.ReceivedOrders.ReceivedOrderViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedOrder },
            { typeof(ViewModels.Documents.CashTransactions.ReceiptCashTransaction.ReceiptCashTransactionViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceiptCashTransaction },
            { typeof(ViewModels.Documents.CashTransactions.ExpenseCashTransaction.ExpenseCashTransactionViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction },
            { typeof(ViewModels.Documents.SaleVoucher.SaleVoucherViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForSaleVoucher },
            { typeof(ViewModels.Documents.IssuedOffers.IssuedOfferViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForIssuedOffer },
            { typeof(ViewModels.Documents.ReceivedInvoice.ReceivedInvoiceViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice },
        };
        /// <summary>
        /// Most keys are filter view models. The corrective tax document, credit note and debit
        /// note document view models are also keys, and they map to IssuedInvoice. That gives four
        /// keys with the same value. IssueSlip, DocumentTemplate and the per-document transfer
        /// values never appear as values here, so the reverse lookup by agenda throws for them.
        /// </summary>
        private Dictionary<Type, Core.DataModels.Enums.FilterAgendaTypeEnum> AgendaTypeByFilterViewModelType => agendaTypeByFilterViewModelType ??= new()
        {
            { typeof(Filters.AgendaFilterViewModels.IssuedInvoiceAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedInvoice },
            { typeof(ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedInvoice },
            { typeof(Filters.AgendaFilterViewModels.AdvanceInvoiceAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.AdvanceInvoice },
            { typeof(Filters.AgendaFilterViewModels.AdvanceInvoiceTaxDocumentAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.AdvanceInvoiceTaxDocument },
            { typeof(Filters.AgendaFilterViewModels.BusinessPartnerAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.BusinessPartner },
            { typeof(Filters.AgendaFilterViewModels.ReceivedOrderAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ReceivedOrder },
            { typeof(Filters.AgendaFilterViewModels.SaleVoucherAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.SaleVoucher },
            { typeof(Filters.AgendaFilterViewModels.CashTransactionAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.CashTransaction },
            { typeof(Filters.AgendaFilterViewModels.IssuedOfferAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedOffer },
            { typeof(Filters.AgendaFilterViewModels.ItemTemplateAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplate },
            { typeof(Filters.AgendaFilterViewModels.ItemTemplateTransferAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransfer },
            { typeof(Filters.AgendaFilterViewModels.RegistrationNumberTransferAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransfer },
            { typeof(Filters.AgendaFilterViewModels.ReceivedInvoiceAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.ReceivedInvoice },
            { typeof(Filters.AgendaFilterViewModels.BusinessPartnerDocumentListAgendaFilterViewModel), Core.DataModels.Enums.FilterAgendaTypeEnum.BusinessPartnerDocumentListChildViewModel },
        };
        /// <summary>
        /// Both generic transfer agendas and all their per-document variants share a filter model
        /// type. ItemTemplateTransfer and every ItemTemplateTransferFor value give
        /// ItemTemplateTransferAgendaFilterModel. RegistrationNumberTransfer and every
        /// RegistrationNumberTransferFor value give RegistrationNumberTransferAgendaFilterModel.
        /// When an agenda value is added to any other table, it needs an entry here too, or
        /// GetAgendaFilterTypeByAgendaType will throw for it.
        /// </summary>
        private Dictionary<Core.DataModels.Enums.FilterAgendaTypeEnum, Type> AgendaFilterTypeByAgendaType => agendaFilterTypeByAgendaType ??= new()
        {
            { Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedInvoice, typeof(Filters.AgendaFilterModels.IssuedInvoiceAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.AdvanceInvoice, typeof(Filters.AgendaFilterModels.AdvanceInvoiceAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.AdvanceInvoiceTaxDocument, typeof(Filters.AgendaFilterModels.AdvanceInvoiceTaxDocumentAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.IssueSlip, typeof(Filters.AgendaFilterModels.IssueSlipAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ReceivedOrder, typeof(Filters.AgendaFilterModels.ReceivedOrderAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.IssuedOffer, typeof(Filters.AgendaFilterModels.IssuedOfferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.CashTransaction, typeof(Filters.AgendaFilterModels.CashTransactionAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.SaleVoucher, typeof(Filters.AgendaFilterModels.SaleVoucherAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplate, typeof(Filters.AgendaFilterModels.ItemTemplateAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransfer, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.DocumentTemplate, typeof(Filters.AgendaFilterModels.DocumentTemplateAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.BusinessPartner, typeof(Filters.AgendaFilterModels.BusinessPartnerAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransfer, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForInvoice, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoice, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoiceTaxDocument, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceiptCashTransaction, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForSaleVoucher, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceivedOrder, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForIssueSlip, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForIssuedOffer, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceiptCashTransaction, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForIssueSlip, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForSaleVoucher, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedOrder, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForIssuedOffer, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice, typeof(Filters.AgendaFilterModels.RegistrationNumberTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ReceivedInvoice, typeof(Filters.AgendaFilterModels.ReceivedInvoiceAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice, typeof(Filters.AgendaFilterModels.ItemTemplateTransferAgendaFilterModel) },
            { Core.DataModels.Enums.FilterAgendaTypeEnum.BusinessPartnerDocumentListChildViewModel, typeof(Filters.AgendaFilterModels.BusinessPartnerDocumentListAgendaFilterModel) },
        };

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type not listed and
        /// ArgumentNullException for null. Example: typeof(IssueSlipListViewModel) returns
        /// IssueSlip.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum GetAgendaTypeByListViewModelType(Type listViewModelType)
        {
            return AgendaTypeByListViewModelType[listViewModelType];
        }

        /// <summary>
        /// Expects the data class of the document that receives the items. Any of the four issued
        /// invoice classes returns ItemTemplateTransferForInvoice, and a class not listed throws.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum GetItemTemplateTransferAgendaTypeByDocumentType(Type documentType)
        {
            return ItemTemplateTransferAgendaTypeByDocumentType[documentType];
        }

        /// <summary>
        /// Expects the document data class. AdvanceInvoice and AdvanceInvoiceTaxDocument are not
        /// listed, so they throw here even though the item template version accepts them.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum GetRegistrationNumberTransferAgendaTypeByDocumentType(Type documentType)
        {
            return RegistrationNumberTransferAgendaTypeByDocumentType[documentType];
        }

        /// <summary>
        /// Strict lookup: a view model not listed throws.
        /// TryGetItemTemplateTransferAgendaTypeByParentViewModelType reads the same table but falls
        /// back to a default value.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum GetItemTemplateTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType)
        {
            return ItemTemplateTransferAgendaTypeByParentViewModelType[parentViewModelType];
        }

        /// <summary>
        /// Strict lookup over the registration number table; an advance invoice view model or any
        /// other type not listed throws KeyNotFoundException.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum GetRegistrationNumberTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType)
        {
            return RegistrationNumberTransferAgendaTypeByParentViewModelType[parentViewModelType];
        }

        /// <summary>
        /// Forward lookup. A filter view model, or one of the three issued invoice document view
        /// models, returns its agenda; any other type throws.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum GetAgendaTypeByFilterViewModelType(Type filterViewModelType)
        {
            return AgendaTypeByFilterViewModelType[filterViewModelType];
        }

        /// <summary>
        /// Every agenda value the other lookups can return has an entry, so their results can be
        /// passed here directly. Example: ItemTemplateTransferForSaleVoucher returns
        /// ItemTemplateTransferAgendaFilterModel.
        /// </summary>
        public Type GetAgendaFilterTypeByAgendaType(Core.DataModels.Enums.FilterAgendaTypeEnum agendaType)
        {
            return AgendaFilterTypeByAgendaType[agendaType];
        }

        /// <summary>
        /// Reverse lookup that scans the table's values rather than hashing a key, so it costs time
        /// in proportion to the table's size.
        /// </summary>
        public Type GetAgendaFilterViewModelTypeByAgendaType(Core.DataModels.Enums.FilterAgendaTypeEnum agendaType)
        {
            // The guard is needed because FirstOrDefault on a miss yields a default pair whose Key
            // is null. Without the guard, an agenda such as IssueSlip would silently return null
            // instead of throwing.
            if (!AgendaTypeByFilterViewModelType.ContainsValue(agendaType))
            {
                throw new KeyNotFoundException($"Key for value {agendaType} was not found.");
            }

            // Several keys share IssuedInvoice, so which Type comes back for it depends on the
            // dictionary's enumeration order. For every other value present, exactly one key
            // matches.
            return AgendaTypeByFilterViewModelType.FirstOrDefault(x => x.Value == agendaType).Key;
        }

        /// <summary>
        /// Reverse lookup from a filter model type to an agenda value; it scans values in the same
        /// way as the filter view model version.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum GetAgendaTypeByAgendaFilterType(Type agendaFilterType)
        {
            // Without this check, a missing type would return the enum's default (zero) value
            // instead of raising an error, because FirstOrDefault would yield a default pair.
            if (!AgendaFilterTypeByAgendaType.ContainsValue(agendaFilterType))
            {
                throw new KeyNotFoundException($"Key for value {agendaFilterType} was not found.");
            }

            // A shared filter model type matches several keys. For
            // typeof(ItemTemplateTransferAgendaFilterModel), the generic ItemTemplateTransfer and
            // every ItemTemplateTransferFor value all match, and the one returned depends on
            // enumeration order. Other model types match one key each.
            return AgendaFilterTypeByAgendaType.FirstOrDefault(x => x.Value == agendaFilterType).Key;
        }

        /// <summary>
        /// Never throws for a non-null type that is not listed: it returns the generic
        /// ItemTemplateTransfer instead. Example: ReceivedInvoiceViewModel gives
        /// ItemTemplateTransferForReceivedInvoice, and any view model not listed gives
        /// ItemTemplateTransfer. Both values resolve to ItemTemplateTransferAgendaFilterModel in
        /// AgendaFilterTypeByAgendaType.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum TryGetItemTemplateTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType)
        {
            return ItemTemplateTransferAgendaTypeByParentViewModelType.GetValueOrDefault(parentViewModelType,
                Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransfer);
        }

        /// <summary>
        /// Falls back to RegistrationNumberTransfer for view models not listed, which include the
        /// advance invoice view models. Example: AdvanceInvoiceViewModel gives
        /// RegistrationNumberTransfer, and IssueSlipViewModel gives
        /// RegistrationNumberTransferForIssueSlip. Both map to
        /// RegistrationNumberTransferAgendaFilterModel.
        /// </summary>
        public Core.DataModels.Enums.FilterAgendaTypeEnum TryGetRegistrationNumberTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType)
        {
            return RegistrationNumberTransferAgendaTypeByParentViewModelType.GetValueOrDefault(parentViewModelType,
                Core.DataModels.Enums.FilterAgendaTypeEnum.RegistrationNumberTransfer);
        }
    }
}
