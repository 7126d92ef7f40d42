/*
 * Binds the numerical series repository base to issued invoice series, with no members of its own.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    public class IssuedInvoiceNumericalSerieRepository : NumericalSerieRepositoryBase<IssuedInvoiceNumericalSerie>
    {
    }
}
