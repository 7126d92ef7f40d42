/*
 * Repository for DocumentTemplate entities; all behaviour comes from SyncableEntityRepositoryBase.
 */
namespace Pohoda.Core.Repository.Repositories.DocumentTemplates
{
    using Pohoda.Core.DataModels;

    public class DocumentTemplateRepository : SyncableEntityRepositoryBase<DocumentTemplate>
    {
    }
}
