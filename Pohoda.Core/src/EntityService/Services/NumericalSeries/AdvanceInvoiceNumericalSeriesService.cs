/*
 * Binds the advance invoice numerical series model to its repository, taking all series behaviour
 * from NumericalSeriesServiceBase and adding no members.
 */
using Velsara.Common.Constants;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Repository.Repositories.NumericalSeries;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class AdvanceInvoiceNumericalSeriesService : NumericalSeriesServiceBase<AdvanceInvoiceNumericalSerie, AdvanceInvoiceNumericalSerieRepository>
    {
    }
}
