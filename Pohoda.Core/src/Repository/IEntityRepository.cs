using Pohoda.Core.DataModels;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Repository
{
    public interface IEntityRepository
    {
        /// <summary>
        /// Non-generic access, so callers can fetch by id without knowing the entity type.
        /// </summary>
        IGuidSupport Get(Guid entityId);
    }

    /// <summary>
    /// Generic repository for entities addressed by Guid; only IGuidSupport is required so entities
    /// outside the usual base class fit too.
    /// </summary>
    public interface IEntityRepository<TEntity> : IRecordRepository<TEntity>, IEntityRepository
        where TEntity : class, IGuidSupport // In some cases, entity is not directly BARDM (for example DocumentReceiptAttachment), so we want to make this base interface more general, by requiring only IGuidSupport
    {
        /// <summary>
        /// Retrieves true if the selected entity exists in the database and is not marked deleted
        /// </summary>
        /// <param name="entityId">Guid of the entity</param>
        /// <returns>True, if the entity exists within the database and is not marked as deleted</returns>
        bool ExistsInDb(Guid entityId);

        /// <summary>
        /// Retrieves the list of entities found by the Guid provided
        /// </summary>
        /// <param name="entityIds">Enumerable collection of IDs of the selected entities</param>
        /// <returns>List of entities</returns>
        List<TEntity> GetEntityList(IEnumerable<Guid> entityIds);

        /// <summary>
        /// Retrieves the entity found by the Guid provided
        /// </summary>
        /// <param name="entityId">ID of the selected entity</param>
        /// <returns>Entity</returns>
        TEntity GetEntity(Guid entityId);

        /// <summary>
        /// Retrieves the entity Guids already present within the database
        /// </summary>
        /// <param name="entityIds">Enumerable collection of IDs of the selected entities</param>
        /// <returns>All existing entities</returns>
        List<Guid> GetExistingEntityIds(IEnumerable<Guid> entityIds);

        /// <summary>
        /// Ensures the entities in the list does not already exist in the database.
        /// </summary>
        /// <param name="entities">Collection of entities</param>
        /// <exception cref="RecordWithGuidExistsException">
        /// If at least one of the selected entities already exist within the DB
        /// </exception>
        void EnsureEntitiesNotExist(IEnumerable<TEntity> entities);

        /// <summary>
        /// Ensures the entities from the list does not already exist in the database.
        /// </summary>
        /// <param name="entityIds">Enumerable collection of IDs of the selected entities</param>
        /// <exception cref="RecordWithGuidExistsException">
        /// If at least one of the selected entities already exist within the DB
        /// </exception>
        void EnsureEntitiesNotExist(IEnumerable<Guid> entityIds);

        /// <summary>
        /// Deletes the entities with the given ids.
        /// </summary>
        void DeleteEntities(IEnumerable<Guid> entityIds);
    }
}
