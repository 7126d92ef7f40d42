/*
 * Extends the document parameters with a liquidation table info and its join flag, paired like the
 * document item table.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    public interface IDocumentWithLiquidationsFilterSectionSqlGeneratorParams : IDocumentFilterSectionSqlGeneratorParams
    {
        FilterQueryTableInfo LiquidationTableInfo { get; set; }
        bool IsJoinToLiquidationGenerated { get; set; }
    }
}
