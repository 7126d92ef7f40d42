/*
 * Binds the generic numerical series repository base to advance invoice series, with no members of
 * its own.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    public class AdvanceInvoiceNumericalSerieRepository : NumericalSerieRepositoryBase<AdvanceInvoiceNumericalSerie>
    {
    }
}
