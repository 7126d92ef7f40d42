using Pohoda.Core.DataModels;

namespace Pohoda.Core.Eet
{
    /// <summary>
    /// A document whose items may carry an EET item type.
    /// </summary>
    public interface IDocumentWithEetItemTypeItems : IDocument
    {
    }
}
