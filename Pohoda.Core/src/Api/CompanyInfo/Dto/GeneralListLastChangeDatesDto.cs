/*
 * Holds the general-list AccVoucher last-change timestamp, which starts at DateTime.MinValue until
 * assigned.
 */
using System;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class GeneralListLastChangeDatesDto
    {
        public DateTime? AccVoucher { get; set; } = DateTime.MinValue;
    }
}
