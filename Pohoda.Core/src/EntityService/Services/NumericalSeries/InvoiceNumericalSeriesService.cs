/*
 * Numerical series service for invoices; all of its behaviour comes from the generic base and the
 * invoice series repository.
 */
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Repository.Repositories.NumericalSeries;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class InvoiceNumericalSeriesService :
        NumericalSeriesServiceBase<InvoiceNumericalSerie, InvoiceNumericalSerieRepository>
    {
    }
}
