/*
 * Response of /company/RecordCountsByAgenda, with one AgendaRecordCountDto per agenda: partners,
 * item templates, orders, invoices, cash and sale documents, slips, offers and received invoices.
 * Any count object stays null if the response omits it.
 */
namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class RecordCountsByAgendaDto
    {
        public AgendaRecordCountDto BusinessPartners { get; set; }

        public AgendaRecordCountDto ItemTemplates { get; set; }

        public AgendaRecordCountDto ReceivedOrders { get; set; }

        public AgendaRecordCountDto Invoices { get; set; }

        public AgendaRecordCountDto AdvanceInvoices { get; set; }

        public AgendaRecordCountDto CashTransactions { get; set; }

        public AgendaRecordCountDto SaleVouchers { get; set; }

        public AgendaRecordCountDto IssueSlips { get; set; }

        public AgendaRecordCountDto IssuedOffers { get; set; }

        public AgendaRecordCountDto AdvanceInvoiceTaxDocuments { get; set; }

        public AgendaRecordCountDto ReceivedInvoices { get; set; }

        /// <summary>
        /// A plain boolean the server sends beside the counts; as a non-nullable bool it reads
        /// false when the response omits it.
        /// </summary>
        public bool IsCompanyCreatedBeforeLimitsChange { get; set; }
    }
}
