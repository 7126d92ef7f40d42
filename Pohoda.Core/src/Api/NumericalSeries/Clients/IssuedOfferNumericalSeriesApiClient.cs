/*
 * Numerical-series client typed for issued offer series, with the type named by full namespace;
 * requests come from the base.
 */
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Api.NumericalSeries.Clients
{
    public class IssuedOfferNumericalSeriesApiClient : NumericalSeriesApiClientBase<Pohoda.Core.DataModels.NumericalSeries.IssuedOfferNumericalSeries>
    {
    }
}
