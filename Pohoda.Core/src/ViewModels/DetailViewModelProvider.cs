/*
 * Maps entity types to the view model types that show their detail, so callers can pick a detail
 * screen from an entity's type. The table is filled once in the constructor and only read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Core.ViewModels.ItemTemplates;

namespace Pohoda.Core.ViewModels
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DetailViewModelProvider
    {
        private Dictionary<Type, Type> DetailViewModelIdentifierDictionary { get; } = new Dictionary<Type, Type>();

        /// <summary>
        /// Assignment through the indexer replaces an existing entry instead of throwing, so each
        /// key holds exactly one view model type. Thirteen distinct entity types end up mapped.
        /// </summary>
        public DetailViewModelProvider()
        {
            DetailViewModelIdentifierDictionary[typeof(ReceiptCashTransaction)] = typeof(ReceiptCashTransactionViewModel);
            DetailViewModelIdentifierDictionary[typeof(ExpenseCashTransaction)] = typeof(ExpenseCashTransactionViewModel);
            DetailViewModelIdentifierDictionary[typeof(IssuedInvoice)] = typeof(IssuedInvoiceViewModel);
            DetailViewModelIdentifierDictionary[typeof(AdvanceInvoice)] = typeof(AdvanceInvoiceViewModel);
            DetailViewModelIdentifierDictionary[typeof(ReceivedOrder)] = typeof(ReceivedOrderViewModel);
            DetailViewModelIdentifierDictionary[typeof(SaleVoucher)] = typeof(SaleVoucherViewModel);
            DetailViewModelIdentifierDictionary[typeof(IssuedOffer)] = typeof(IssuedOfferViewModel);
            DetailViewModelIdentifierDictionary[typeof(IssuedOffer)] = typeof(IssuedOfferViewModel);
            DetailViewModelIdentifierDictionary[typeof(IssueSlip)] = typeof(IssueSlipViewModel);
            DetailViewModelIdentifierDictionary[typeof(DocumentTemplate)] = typeof(DocumentTemplateViewModel);
            DetailViewModelIdentifierDictionary[typeof(ItemTemplate)] = typeof(ItemTemplateViewModel);
            DetailViewModelIdentifierDictionary[typeof(ItemTemplate)] = typeof(ItemTemplateViewModel);
            DetailViewModelIdentifierDictionary[typeof(BusinessPartner)] = typeof(BusinessPartnerViewModel);
            DetailViewModelIdentifierDictionary[typeof(AdvanceInvoiceTaxDocument)] = typeof(AdvanceInvoiceTaxDocumentViewModel);
            DetailViewModelIdentifierDictionary[typeof(ReceivedInvoice)] = typeof(ReceivedInvoiceViewModel);
        }

        /// <summary>
        /// Callers pass the entity's runtime type; for example, typeof(IssuedInvoice) returns
        /// typeof(IssuedInvoiceViewModel).
        /// </summary>
        public Type GetDetailViewModelType(Type documentType)
        {
            // Lookup is by exact type. A subclass or any unmapped type throws
            // KeyNotFoundException, and a null type throws ArgumentNullException.
            return DetailViewModelIdentifierDictionary[documentType];
        }
    }
}
