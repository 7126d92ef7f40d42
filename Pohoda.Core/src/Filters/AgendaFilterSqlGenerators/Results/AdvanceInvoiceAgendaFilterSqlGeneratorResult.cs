/*
 * Advance invoice result that adds flags for the joins to tax documents and to invoice items.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class AdvanceInvoiceAgendaFilterSqlGeneratorResult : DocumentWithLiquidationsAgendaFilterSqlGeneratorResult
    {
        public bool IsJoinToTaxDocumentsGenerated { get; set; }

        public bool IsJoinToInvoiceItemsGenerated { get; set; }
    }
}
