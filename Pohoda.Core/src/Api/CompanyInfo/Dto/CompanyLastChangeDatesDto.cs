/*
 * Holds last-change timestamps per company record area, returned by the company last-change-dates
 * request. Each property is nullable but starts at DateTime.MinValue, so a property that is never
 * assigned reads as MinValue rather than null, while an explicit null stays null.
 */
using System;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class CompanyLastChangeDatesDto
    {
        public DateTime? RefMan { get; set; } = DateTime.MinValue;

        public DateTime? ToBuy { get; set; } = DateTime.MinValue;

        public DateTime? ToSell { get; set; } = DateTime.MinValue;

        public DateTime? ToStock { get; set; } = DateTime.MinValue;

        public DateTime? BankAccount { get; set; } = DateTime.MinValue;

        public DateTime? Cash { get; set; } = DateTime.MinValue;

        public DateTime? TempDocument { get; set; } = DateTime.MinValue;

        public DateTime? Offer { get; set; } = DateTime.MinValue;

        public DateTime? Requirements { get; set; } = DateTime.MinValue;

        public DateTime? SystemRequirements { get; set; } = DateTime.MinValue;
    }
}
