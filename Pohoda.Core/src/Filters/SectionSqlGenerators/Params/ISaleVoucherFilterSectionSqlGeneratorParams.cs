/*
 * Extends the document parameters with two more table-and-flag pairs, one for the Ekasa table and
 * one for the payment table.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    public interface ISaleVoucherFilterSectionSqlGeneratorParams : IDocumentFilterSectionSqlGeneratorParams
    {
        FilterQueryTableInfo EkasaTableInfo { get; set; }
        bool IsJoinToEkasaGenerated { get; set; }
        FilterQueryTableInfo PaymentTableInfo { get; set; }
        bool IsJoinToPaymentGenerated { get; set; }
    }
}
