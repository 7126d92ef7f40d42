/*
 * Result for business partner filters, with a flag for the delivery address join.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class BusinessPartnerAgendaFilterSqlGeneratorResult : AgendaFilterSqlGeneratorResult
    {
        public bool IsJoinToDeliveryAddressGenerated { get; set; }
    }
}
