/*
 * Binds the numerical series repository base to issue slip series, with no members of its own.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    public class IssueSlipNumericalSeriesRepository : NumericalSerieRepositoryBase<IssueSlipNumericalSeries>
    {
    }
}
