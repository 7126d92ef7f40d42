/*
 * Groups currency exchange rates under one indexed date, and the item list is not stored as a
 * column of this table.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Pohoda.Core.DataModels
{
    public class ExchangeRateSet : DataMemberWithGuid
    {
        [Indexed]
        public DateTime Date { get; set; }

        [Ignore]
        public List<CurrencyExchangeRateItem> CurrencyExchangeRateItems { get; set; }
    }
}
