/*
 * Extends the document result with a flag for the liquidation join.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class DocumentWithLiquidationsAgendaFilterSqlGeneratorResult : DocumentAgendaFilterSqlGeneratorResult
    {
        public bool IsJoinToLiquidationGenerated { get; set; }
    }
}
