/*
 * One rate entry linking a currency to a rate set through indexed Guids; the set link is stored
 * but not serialized.
 */
using System;
using System.Runtime.Serialization;
using SQLite;

namespace Pohoda.Core.DataModels
{
    public class CurrencyExchangeRateItem : DataMemberWithGuid
    {
        [Indexed]
        public Guid CurrencyGuid { get; set; }

        [Indexed]
        [IgnoreDataMember]
        public Guid ExchangeRateSetGuid { get; set; }

        public int Quantity { get; set; }

        public decimal ExchangeRate { get; set; }
    }
}
