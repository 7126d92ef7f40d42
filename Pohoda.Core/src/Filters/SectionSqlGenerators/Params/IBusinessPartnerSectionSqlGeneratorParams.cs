/*
 * Extends the base filter section parameters with table info for a delivery address table and for
 * nine related document tables, all readable and writable on one shared instance.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    public interface IBusinessPartnerSectionSqlGeneratorParams : IFilterSectionSqlGeneratorParams
    {
        FilterQueryTableInfo DeliveryAddressTableInfo { get; set; }
        /// <summary>
        /// Only the delivery address has a paired flag; the nine document table infos carry none.
        /// </summary>
        bool IsJoinToDeliveryAddressGenerated { get; set; }
        FilterQueryTableInfo AdvanceInvoiceTableInfo { get; set; }
        FilterQueryTableInfo AdvanceInvoiceTaxDocumentTableInfo { get; set; }
        FilterQueryTableInfo ReceivedInvoiceTableInfo { get; set; }
        FilterQueryTableInfo CashTransactionTableInfo { get; set; }
        FilterQueryTableInfo IssuedInvoiceTableInfo { get; set; }
        FilterQueryTableInfo IssuedOfferTableInfo { get; set; }
        FilterQueryTableInfo IssueSlipTableInfo { get; set; }
        FilterQueryTableInfo ReceivedOrderTableInfo { get; set; }
        FilterQueryTableInfo SaleVoucherTableInfo { get; set; }
    }
}
