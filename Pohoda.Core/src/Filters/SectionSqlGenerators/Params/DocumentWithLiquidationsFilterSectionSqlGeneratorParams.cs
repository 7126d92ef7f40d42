/*
 * Extends the document params with an optional liquidation table info and a flag for whether the
 * join to liquidations was generated; the advance-invoice params build on it.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class DocumentWithLiquidationsFilterSectionSqlGeneratorParams<TFilterSectionModel> : DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel>, IDocumentWithLiquidationsFilterSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
        [CanBeNull]
        public FilterQueryTableInfo LiquidationTableInfo { get; set; }

        public bool IsJoinToLiquidationGenerated { get; set; }
    }
}
