/*
 * Numerical-series client typed for received order series; every request comes from the base
 * class.
 */
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Api.NumericalSeries.Clients
{
    public class ReceivedOrderNumericalSeriesApiClient : NumericalSeriesApiClientBase<ReceivedOrderNumericalSeries>
    {
    }
}
