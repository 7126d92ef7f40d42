/*
 * Repository for EetDocumentInfo entities, relying entirely on EntityRepositoryBase behavior.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class EetDocumentInfoRepository : EntityRepositoryBase<EetDocumentInfo>
    {
    }
}
