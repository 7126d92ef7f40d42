/*
 * Carries the inputs for advance-invoice filter sections. On top of the document, item and
 * liquidation data, it adds optional table infos for tax documents and invoice items, each paired
 * with a flag for whether its join was generated.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class AdvanceInvoiceFilterSectionSqlGeneratorParams<TFilterSectionModel> : DocumentWithLiquidationsFilterSectionSqlGeneratorParams<TFilterSectionModel>, IAdvanceInvoiceFilterSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
        [CanBeNull]
        public AgendaFilterSqlGenerators.FilterQueryTableInfo TaxDocumentsTableInfo { get; set; }

        public bool IsJoinToTaxDocumentsGenerated { get; set; }

        [CanBeNull]
        public AgendaFilterSqlGenerators.FilterQueryTableInfo InvoiceItemsTableInfo { get; set; }

        public bool IsJoinToInvoiceItemsGenerated { get; set; }
    }
}
