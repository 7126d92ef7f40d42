using Pohoda.Core.Filters.AgendaFilterSqlGenerators;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    /// <summary>
    /// Parametery pro filtry ohledně zálohových faktur
    /// </summary>
    public interface IAdvanceInvoiceFilterSectionSqlGeneratorParams : IDocumentWithLiquidationsFilterSectionSqlGeneratorParams
    {
        /// <summary>
        /// Informace o tabulce, ke které vede JOIN k získání informací o souvisejících daňových dokladech
        /// k přijaté záloze
        /// </summary>
        FilterQueryTableInfo TaxDocumentsTableInfo { get; set; }

        /// <summary>
        /// Set once the JOIN to tax documents has been added. Other sections should check it before
        /// adding the JOIN, otherwise the same table is joined twice and the rows are multiplied.
        /// </summary>
        bool IsJoinToTaxDocumentsGenerated { get; set; }

        /// <summary>
        /// Informace o tabulce, ke které vede JOIN k získání informací o položkách faktury k zálohové fakutře
        /// </summary>
        FilterQueryTableInfo InvoiceItemsTableInfo { get; set; }

        /// <summary>
        /// Set once the JOIN to invoice items has been added. Check it before adding that JOIN, to
        /// avoid a second alias and duplicated rows.
        /// </summary>
        bool IsJoinToInvoiceItemsGenerated { get; set; }
    }
}
