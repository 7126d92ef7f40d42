/*
 * Holds one nullable timestamp per company data set, such as settings, logo, stamp, lists and form
 * of payment. It is the response type of GetCompanyLastChangeDatesRequestDto, and a null marks a
 * set for which no date was returned.
 */
using System;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class CompanyLastChangeDatesDto
    {
        public DateTimeOffset? Settings { get; set; }

        public DateTimeOffset? Logo { get; set; }

        public DateTimeOffset? Stamp { get; set; }

        public DateTimeOffset? BankAccount { get; set; }

        public DateTimeOffset? CashRegister { get; set; }

        public DateTimeOffset? Centre { get; set; }

        public DateTimeOffset? Activity { get; set; }

        public DateTimeOffset? Currency { get; set; }

        public DateTimeOffset? AccountingFormOfPayment { get; set; }
    }
}
