/*
 * Picks exchange-rate sets by date, either within one day or the newest up to a day.
 */
using System;
using System.Linq;
using Pohoda.Core.DataModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories
{
    public class ExchangeRateSetRepository : EntityRepositoryBase<ExchangeRateSet>
    {
        public ExchangeRateSet GetExchangeRateSetByDate(DateTime date)
        {
            // The range runs from date to the end of that same day. Passing 10:00 therefore
            // matches only sets from 10:00 onward, not the whole day.
            var lastTimeInDate = date.GetLastTimeOfDay();

            return GetQuery()
                .FirstOrDefault(x => x.Date >= date && x.Date <= lastTimeInDate);
        }

        public ExchangeRateSet GetLatestExchangeRateSet(DateTime? date = null)
        {
            // Newest first, so after the optional filter the first row is the latest set up to the
            // end of date's day. With a null date, it is the latest set overall.
            var query = GetQuery().OrderByDescending(x => x.Date);

            if (date != null)
            {
                var lastTimeInDate = date.GetLastTimeOfDay();
                query = query.Where(x => x.Date <= lastTimeInDate);
            }

            return query.FirstOrDefault();
        }
    }
}
