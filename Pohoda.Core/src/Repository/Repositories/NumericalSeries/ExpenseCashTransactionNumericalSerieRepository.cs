/*
 * Binds the numerical series repository base to expense cash transaction series and declares
 * nothing more.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    public class ExpenseCashTransactionNumericalSerieRepository : NumericalSerieRepositoryBase<ExpenseCashTransactionNumericalSerie>
    {
    }
}
