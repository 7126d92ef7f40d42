/*
 * Carries the inputs for filter sections over documents. It adds an optional document-item table
 * info, a flag for whether the join to it was generated, and an optional total price property name
 * that may be null.
 */
using JetBrains.Annotations;

using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;

using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel> : FilterSectionSqlGeneratorParams<TFilterSectionModel>, IDocumentFilterSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
        [CanBeNull]
        public FilterQueryTableInfo DocumentItemTableInfo { get; set; }

        public bool IsJoinToDocumentItemGenerated { get; set; }

        [CanBeNull]
        public string TotalPricePropertyName { get; set; }
    }
}
