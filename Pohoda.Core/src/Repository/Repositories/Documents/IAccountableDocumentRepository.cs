using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    /// <summary>
    /// Repository of a document type that is accounted.
    /// </summary>
    public interface IAccountableDocumentRepository<TAccountableDocument> : IDocumentRepository<TAccountableDocument>
        where TAccountableDocument : DataMemberWithGuid, IAccountableDocument
    {
    }
}
