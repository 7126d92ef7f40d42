/*
 * Binds the expense cash transaction numerical series model to its repository, taking all series
 * behaviour from NumericalSeriesServiceBase with no added members.
 */
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Repository.Repositories.NumericalSeries;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class ExpenseCashTransactionNumericalSeriesService : NumericalSeriesServiceBase<ExpenseCashTransactionNumericalSerie, ExpenseCashTransactionNumericalSerieRepository>
    {
    }
}
