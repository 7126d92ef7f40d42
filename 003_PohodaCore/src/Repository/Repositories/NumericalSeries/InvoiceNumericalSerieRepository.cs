using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Repository.Repositories.Common;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    /// <summary>
    /// Numerical series for invoices; all behaviour comes from the base repository.
    /// </summary>
    public class InvoiceNumericalSerieRepository : NumericalSerieRepositoryBase<DataModels.NumericalSeries.InvoiceNumericalSerie>
    {
    }
}
