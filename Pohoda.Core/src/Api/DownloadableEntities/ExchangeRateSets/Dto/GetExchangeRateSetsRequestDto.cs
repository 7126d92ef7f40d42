using System;
using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.ExchangeRateSets.Dto
{
    /// <summary>
    /// Dto pro získání seznamu směnných kurzů.
    /// </summary>
    [Route("/generallist/exchangeratesets")]
    public class GetExchangeRateSetsRequestDto : GetAllEntityListRequestDtoBase<ExchangeRateSet>
    {
        /// <summary>
        /// Datum posledné sychronizácie, pokiaľ nie je zadané, načítajú sa všetky.
        /// </summary>
        public DateTimeOffset? ModifiedDate { get; set; }

        /// <summary>
        /// Lower bound of the data range, sent unchanged and allowed to be null.
        /// </summary>
        public DateTime? DateFrom { get; set; }
    }
}
