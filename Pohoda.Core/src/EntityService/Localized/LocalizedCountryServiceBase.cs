/*
 * Builds one SQL query that returns every Country row with a locale's preferred countries first.
 * Each code from the subclass's PrioritizedOrderedCountryCodes becomes a CASE branch ranked by its
 * position. All other rows fall to the ELSE branch and sort by Name. The CountryService that runs
 * the query is resolved from the MvvmCross container on first use and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.EntityService.Services;

namespace Pohoda.Core.EntityService.Localized
{
    public abstract class LocalizedCountryServiceBase : ICountryService
    {
        private CountryService countryService;

        protected abstract IEnumerable<string> PrioritizedOrderedCountryCodes { get; }

        private CountryService CountryService =>
            this.countryService ?? (this.countryService = Mvx.IoCProvider.Resolve<CountryService>());

        public async Task<List<Country>> GetOrderedCountryList()
        {
            var sortingBuilder = new StringBuilder();
            var parameters = new List<object>();
            sortingBuilder.Append("SELECT * FROM Country ORDER BY CASE");
            int rank = 0;
            foreach (string isoCode in PrioritizedOrderedCountryCodes)
            {
                // For codes CZ and SK the text grows by " WHEN Code = ? THEN 0  WHEN Code = ? THEN
                // 1 ". The codes themselves go in as bound parameters in the same order, and only
                // the rank counter is written into the SQL.
                sortingBuilder.Append(string.Format(" WHEN {0} = ? THEN {1} ", nameof(Country.Code), rank++));
                parameters.Add(isoCode);
            }

            sortingBuilder.Append(" ELSE Name END");
            return await CountryService.QueryAsync(sortingBuilder.ToString(), parameters.ToArray());
        }
    }    
}
