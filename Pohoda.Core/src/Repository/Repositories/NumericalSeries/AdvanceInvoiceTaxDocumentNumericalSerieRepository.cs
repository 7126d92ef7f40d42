/*
 * Binds the numerical series repository base to advance invoice tax document series and declares
 * nothing more.
 */
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    public class AdvanceInvoiceTaxDocumentNumericalSerieRepository : NumericalSerieRepositoryBase<AdvanceInvoiceTaxDocumentNumericalSerie>
    {
    }
}
