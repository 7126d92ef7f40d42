using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository
{
    /// <summary>
    /// Repository of one document type.
    /// </summary>
    public interface IDocumentRepository<TDocument> : IEntityRepository<TDocument>
        where TDocument : DataMemberWithGuid, IDocument
    {
    }
}
