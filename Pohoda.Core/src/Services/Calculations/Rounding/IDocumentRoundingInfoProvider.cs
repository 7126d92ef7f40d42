/*
 * Supplies a DocumentRoundingInfo through a parameterless call, with no document passed.
 */
namespace Pohoda.Core.Services.Calculations.Rounding
{
    public interface IDocumentRoundingInfoProvider
    {
        DocumentRoundingInfo GetRoundingInfo();
    }
}
