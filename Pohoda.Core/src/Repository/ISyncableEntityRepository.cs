using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository
{
    /// <summary>
    /// Repository for entities that track synchronization status.
    /// </summary>
    public interface ISyncableEntityRepository<TEntity> : 
        IEntityRepository<TEntity>
        where TEntity : class, ISyncStatusSupport, IGuidSupport
    {
        /// <summary>
        /// Retrieves the count of the entities new and not synchronized
        /// </summary>
        int GetNewNotSynchronizedEntityCount();
    }
}
