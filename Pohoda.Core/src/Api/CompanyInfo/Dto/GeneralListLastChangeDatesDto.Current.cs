/*
 * Response of /generallist/lastchanges, with one nullable timestamp each for the payment type,
 * country and VAT rate lists.
 */
using System;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class GeneralListLastChangeDatesDto
    {
        public DateTimeOffset? PaymentType { get; set; }

        public DateTimeOffset? Country { get; set; }

        public DateTimeOffset? VatRate { get; set; }
    }
}
