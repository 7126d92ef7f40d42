/*
 * Numerical-series client typed for issued invoice credit note series; every request comes from
 * the base class.
 */
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Api.NumericalSeries.Clients
{
    public class IssuedInvoiceCreditNoteNumericalSeriesApiClient : NumericalSeriesApiClientBase<IssuedInvoiceCreditNoteNumericalSerie>
    {
    }
}
