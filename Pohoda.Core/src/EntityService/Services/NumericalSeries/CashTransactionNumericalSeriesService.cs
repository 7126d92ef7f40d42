using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Repository.Repositories.NumericalSeries;

namespace Pohoda.Core.EntityService.Services.NumericalSeries;

/// <summary>
/// Service for working with cash transaction numerical series.
/// </summary>
public class CashTransactionNumericalSeriesService :
    NumericalSeriesServiceBase<CashTransactionNumericalSerie, CashTransactionNumericalSerieRepository>
{
}
