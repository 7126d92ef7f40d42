/*
 * GET request DTO on its own route that returns a single ExchangeRateSet for the date it carries.
 */
using ServiceStack;
using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.DownloadableEntities.ExchangeRateSets.Dto
{
    [Route("/generallist/lastexchangeratesetbydate")]
    public class GetLastExchangeRateSetByDateRequestDto : IReturn<ExchangeRateSet>, IGet
    {
        public DateTime ExchangeRateSetDate { get; set; }
    }
}
