/*
 * Numerical series type that adds no members of its own to NumericalSeriesBase.
 */
namespace Pohoda.Core.DataModels.NumericalSeries
{
    public class IssuedOfferNumericalSeries : NumericalSeriesBase
    {
    }
}
