namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels;
    using Pohoda.Core.Filters.AgendaFilterModels;

    /// <summary>
    /// Marker base that ties a document repository to IAccountableDocumentRepository. The document
    /// type must be a syncable entity that is accountable.
    /// </summary>
    public abstract class AccountableDocumentRepositoryBase<TAccountableDocument, TDocumentFilterModel> : DocumentRepositoryBase<TAccountableDocument, TDocumentFilterModel>, IAccountableDocumentRepository<TAccountableDocument>
         where TAccountableDocument : SyncableEntityBase, IAccountableDocument, new()
         where TDocumentFilterModel : DocumentAgendaFilterModel
    {
    }
}
