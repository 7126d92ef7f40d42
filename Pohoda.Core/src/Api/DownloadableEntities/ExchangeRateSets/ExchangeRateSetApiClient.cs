/*
 * Sends authenticated requests for exchange-rate sets: either a list filtered by last modification
 * and a start date, or the single set for one date. Each public method builds its request DTO
 * through a private factory and passes it with the cancellation token to the inherited
 * SendAuthenticatedApiRequest. The static download-time values choose a time span by application
 * locale.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.DownloadableEntities.ExchangeRateSets.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.ExchangeRateSets
{
    /// <summary>
    /// Implementování klienta pro volání REST API služby pro práci s kurzy.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class ExchangeRateSetApiClient : ApiClientBase
    {
        /// <summary>
        /// A span of 14.5 hours, which read as an offset from midnight is 14:30; chosen when
        /// ApplicationLocale.IsCzech is true.
        /// </summary>
        public static TimeSpan CzechExchangeRateSetServerDownloadTime = TimeSpan.FromHours(14.5);

        public static TimeSpan SlovakExchangeRateSetServerDownloadTime = TimeSpan.FromHours(16);

        /// <summary>
        /// Evaluated on every read, so a locale change takes effect at once; any locale other than
        /// Czech gets the 16-hour value.
        /// </summary>
        public static TimeSpan ExchangeRateSetServerDownloadTime =>
            ApplicationLocale.IsCzech
                ? CzechExchangeRateSetServerDownloadTime
                : SlovakExchangeRateSetServerDownloadTime;

        /// <summary>
        /// Získat kompletní seznam směnných kurzů.
        /// </summary>
        /// <param name="modifiedDate">Datum poslední synchronizace, pokud není zadáno, načtou se všechny.</param>
        /// <param name="dateFrom">Oblast od kdy mají být data stažené.</param>
        /// <param name="token">Token.</param>
        /// <returns>Výsledek se seznamem všech směnných kurzů.</returns>
        public Task<ApiResponse<List<ExchangeRateSet>>> GetExchangeRateSets(DateTimeOffset? modifiedDate, DateTime? dateFrom, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest<List<ExchangeRateSet>>(CreateExchangeRateSetListRequestDto(modifiedDate, dateFrom), token);
        }

        public Task<ApiResponse<ExchangeRateSet>> GetLastExchangeRateSetByDate(DateTime exchangeRateSetDate, CancellationToken token = default)
        {
            // Returns one set rather than a list; the date here is required and cannot be null.
            return SendAuthenticatedApiRequest<ExchangeRateSet>(CreateExchangeRateSetRequestDto(exchangeRateSetDate), token);
        }

        private IReturn<List<ExchangeRateSet>> CreateExchangeRateSetListRequestDto(DateTimeOffset? modifiedDate, DateTime? dateFrom)
        {
            // Both filters may be null and are copied onto the DTO as given.
            return new GetExchangeRateSetsRequestDto
                {
                    ModifiedDate = modifiedDate,
                    DateFrom = dateFrom
                };
        }

        private IReturn<ExchangeRateSet> CreateExchangeRateSetRequestDto(DateTime exchangeRateSetDate)
        {
            return new GetLastExchangeRateSetByDateRequestDto
                {
                    ExchangeRateSetDate = exchangeRateSetDate
                };
        }
    }
}
