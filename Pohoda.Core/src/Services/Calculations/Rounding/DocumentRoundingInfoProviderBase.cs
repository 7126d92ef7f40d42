/*
 * Leaves obtaining a document's rounding rules to derived providers.
 */
namespace Pohoda.Core.Services.Calculations.Rounding
{
    public abstract class DocumentRoundingInfoProviderBase : IDocumentRoundingInfoProvider
    {
        public abstract DocumentRoundingInfo GetRoundingInfo();
    }
}
