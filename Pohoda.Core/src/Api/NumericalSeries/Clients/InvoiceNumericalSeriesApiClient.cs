/*
 * Binds the generic numerical-series client to invoice series, adding nothing.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Api.NumericalSeries.Clients
{
	public class InvoiceNumericalSeriesApiClient : NumericalSeriesApiClientBase<InvoiceNumericalSerie>
	{
	}
}
