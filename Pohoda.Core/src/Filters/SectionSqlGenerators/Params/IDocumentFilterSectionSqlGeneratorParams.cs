/*
 * Adds a document item table info with its join flag and a total price property name to the base
 * filter section parameters.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    public interface IDocumentFilterSectionSqlGeneratorParams : IFilterSectionSqlGeneratorParams
    {
        FilterQueryTableInfo DocumentItemTableInfo { get; set; }
        bool IsJoinToDocumentItemGenerated { get; set; }

        string TotalPricePropertyName { get; set; }
    }
}
