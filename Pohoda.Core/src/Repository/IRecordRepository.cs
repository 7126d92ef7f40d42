using SQLite;
using System.Collections.Generic;

namespace Pohoda.Core.Repository
{
    /// <summary>
    /// Base repository over SQLite-net tables for any class record, with or without a Guid.
    /// </summary>
    public interface IRecordRepository<TRecord>
        where TRecord : class
    {
        /// <summary>
        /// Retrieves the entity query with which we can continue to define the real query
        /// </summary>
        /// <returns>Entity query</returns>
        TableQuery<TRecord> GetQuery();
        
        /// <summary>
        /// Inserts the entities in the enumerable collection 
        /// </summary>
        /// <param name="entities">Enumerable collection of entities</param>
        void InsertEntities(IEnumerable<TRecord> entities);

        /// <summary>
        /// Updates the entities in the enumerable collection 
        /// </summary>
        /// <param name="entities">Enumerable collection of entities</param>
        void UpdateEntities(IEnumerable<TRecord> entities);

        /// <summary>
        /// Returns the entity after the update, so callers should use the returned instance.
        /// </summary>
        TRecord UpdateEntity(TRecord entity);
    }
}
