/*
 * Binds the numerical series repository base to issued offer series, adding nothing further.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
	public class IssuedOfferNumericalSeriesRepository : NumericalSerieRepositoryBase<IssuedOfferNumericalSeries>
	{
	}
}
