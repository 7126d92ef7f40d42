/*
 * Inputs for sale-voucher filter sections: the document params plus optional table infos for Ekasa
 * data and for payments, each paired with a flag for whether its join has been generated.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class SaleVoucherFilterSectionSqlGeneratorParams<TFilterSectionModel> : DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel>, ISaleVoucherFilterSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
        [CanBeNull]
        public FilterQueryTableInfo EkasaTableInfo { get; set; }

        public bool IsJoinToEkasaGenerated { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo PaymentTableInfo { get; set; }

        public bool IsJoinToPaymentGenerated { get; set; }
    }
}
