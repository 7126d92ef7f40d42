/*
 * Binds the advance invoice tax document numerical series model to its repository, taking all
 * series behaviour from NumericalSeriesServiceBase with no added members.
 */
using Velsara.Common.Constants;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Repository.Repositories.NumericalSeries;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class AdvanceInvoiceTaxDocumentNumericalSeriesService : NumericalSeriesServiceBase<AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentNumericalSerieRepository>
    {
    }
}
