/*
 * Carries the inputs for business-partner filter sections. Besides the base model, entity table
 * and entity type, it holds an optional delivery-address table info with a flag for whether that
 * join was generated. It also holds optional table infos for several document agendas: advance
 * invoices and their tax documents, received and issued invoices, cash transactions, issued
 * offers, issue slips, received orders and sale vouchers. Every one of these table infos may be
 * null.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class BusinessPartnerSectionSqlGeneratorParams<TFilterSectionModel> : FilterSectionSqlGeneratorParams<TFilterSectionModel>, IBusinessPartnerSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
        [CanBeNull]
        public FilterQueryTableInfo DeliveryAddressTableInfo { get; set; }

        public bool IsJoinToDeliveryAddressGenerated { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo AdvanceInvoiceTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo AdvanceInvoiceTaxDocumentTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo ReceivedInvoiceTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo CashTransactionTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo IssuedInvoiceTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo IssuedOfferTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo IssueSlipTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo ReceivedOrderTableInfo { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo SaleVoucherTableInfo { get; set; }
    }
}
