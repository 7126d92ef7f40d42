/*
 * Repository for entity backups, using the plain entity base unchanged.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class EntityBackupRepository : EntityRepositoryBase<EntityBackup>
    {}
}
