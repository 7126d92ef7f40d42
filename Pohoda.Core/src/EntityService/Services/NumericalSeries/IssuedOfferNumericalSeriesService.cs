/*
 * Binds the shared numerical-series behaviour to issued-offer series and their repository. It adds
 * nothing, so every operation follows NumericalSeriesServiceBase unchanged.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Repository.Repositories.NumericalSeries;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class IssuedOfferNumericalSeriesService : NumericalSeriesServiceBase<IssuedOfferNumericalSeries, IssuedOfferNumericalSeriesRepository>
    {
    }
}
