/*
 * Repository for cash transaction numerical series; all behavior comes from
 * NumericalSerieRepositoryBase.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.GeneralListItems;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    public class CashTransactionNumericalSerieRepository : NumericalSerieRepositoryBase<DataModels.NumericalSeries.CashTransactionNumericalSerie>
    {
    }
}
