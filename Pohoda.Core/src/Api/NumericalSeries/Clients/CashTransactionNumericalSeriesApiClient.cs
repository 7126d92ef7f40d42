/*
 * Binds the generic numerical-series client to cash transaction series, adding nothing.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Api.NumericalSeries.Clients
{
	public class CashTransactionNumericalSeriesApiClient : NumericalSeriesApiClientBase<CashTransactionNumericalSerie>
	{
	}
}
