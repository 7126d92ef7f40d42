/*
 * Sale voucher result with separate flags for the Ekasa join and the payment join.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class SaleVoucherAgendaFilterSqlGeneratorResult : DocumentAgendaFilterSqlGeneratorResult
    {
        public bool IsJoinToEkasaGenerated { get; set; }

        public bool IsJoinToPaymentGenerated { get; set; }
    }
}
