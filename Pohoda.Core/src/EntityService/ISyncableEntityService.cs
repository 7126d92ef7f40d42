using Pohoda.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Nestatické rozhraní pro služby pro práci s entitami, které je nutné synchronizovat s API
    /// </summary>
    public interface ISyncableEntityService
    {
        /// <summary>
        /// Non-generic so that a sync run can call it on every service in a single loop. It removes
        /// local rows that the current user's rights no longer allow them to see.
        /// </summary>
        Task DeleteAllEntitiesNotAccessibleDueToRightsAsync(CancellationToken token = default(CancellationToken));
    }

    /// <summary>
    /// Služba pro práci s entitami, které je nutné synchronizovat s API
    /// </summary>
    /// <typeparam name="TEntity">Typ entity</typeparam>
    public interface ISyncableEntityService<TEntity> : IDownloadableEntityServiceBase<TEntity>,ISyncableEntityService
        where TEntity : ISyncStatusSupport, IGuidSupport

    {
        /// <summary>
        /// Metoda, která slouží k načítání entit z databáze, které jsou určeny
        /// k synchroniaci s entitami. Metoda načte entity, jejichž atributy sync a sync status mají
        /// odhodnotu, že je třeba synchronizace(definováno v enumu SyncStatusEnum).
        /// </summary>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Seznam načtených entit, která je třeba synchronizovat s API</returns>
        Task<List<TEntity>> LoadChangedEntitiesToSynchronizeAsync(CancellationToken token);

        /// <summary>
        /// Metoda, která slouží k načtení entit, které je nutné synchronizovat synchronně
        /// </summary>
        /// <returns>Seznam načtených entit k synchronizci</returns>
        List<TEntity> LoadDeletedEntitiesToSynchronize();

        /// <summary>
        /// metoda, která slouží k načtení entit, kteréh je nutné synchronizovat asynchronně
        /// </summary>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Seznam načtených entit k synchronizci</returns>
        Task<List<TEntity>> LoadDeletedEntitiesToSynchronizeAsync(CancellationToken token);


        /// <summary>
        /// Asynchornní metoda, která slouží k tomu, aby daná entita (parametr metody)
        /// se uložila do databáze a aby entita měla informaci o tom, že entita byla synchronizována
        /// a proto barva její byla zelená. Pokud je entita v databázi přítomna,
        /// daná entita se aktualizuje a jako u neexistující entity se barva i datum uložení
        /// entity aktualizuje.
        /// </summary>
        /// <param name="entity">Entita k uložení</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Entita, která byla uložena</returns>
        Task<TEntity> InsertOrUpdateEntityAfterSendingToApiAsync(TEntity entity, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která slouží k vložení a k updatu záznamů z databáze
        /// Metoda také podle hodnoty devTestDatabase nastaví vazby na druhou databázi,
        /// pokud je daná metoda v defautním settingu. Pokud daný setting neexistuje,
        /// pak se datum z původní entity kopírý do nové entity. 
        /// Původní entita je entita, která je identifikována ID, které je zadané jako parametr dané metody
        /// </summary>
        /// <param name="entity">Entita k uložení</param>
        Task InsertOrUpdateEntityDownloadedFromApiAsync(TEntity entity, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která slouží k smazání entit podle seznamu jejich ID, které
        /// byly synchronizovány z API.
        /// </summary>
        /// <param name="entityIds">Seznam ID entity, které se mají smazat</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task DeleteEntitiesBySynchronizationFromApiAsync(IEnumerable<Guid> entityIds, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která slouží k odstranění jedné entity z databáze v případě, že
        /// je entita smazána z API. Metoda najde danou entitu podle ID
        /// </summary>
        /// <param name="entityId">ID entity, pro nalezení entity v databázi</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task DeleteEntityBySynchronizationFromApiAsync(Guid entityId, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// Metoda, která slouží k odstranění entity podle ID entity, kterou
        /// obdrží jako argument, která byla odstraněna z API
        /// </summary>
        /// <param name="entityId">Entita, která byla odstraněna z API</param>
        void DeleteEntityBySynchronizationFromApi(Guid entityId);

        /// <summary>
        /// Metoda, která slouží k označení entity, že je smazaná,
        /// která předtím existovala v API a v lokální databázi s jiným flagem,
        /// než je smazaná.
        /// </summary>
        /// <param name="entity">Entita k označení</param>
        Task MarkEntityAsDeletedToSynchronizeToApiAsync(TEntity entity);

        /// <summary>
        /// Metoda, která slouží k označení entity, že je smazaná,
        /// která předtím existovala v API a v lokální databázi s jiným flagem,
        /// než je smazaná.
        /// </summary>
        /// <param name="entity">Entita k označení</param>
        void MarkEntityAsDeletedToSynchronizeToApi(TEntity entity);


        /// <summary>
        /// Metoda, která slouží k aktualizaci statusu entity a k aktualizaci datumu poslední aktualizace 
        /// entity v případě, kdy se daná entit nepodařila synchronizovat v API a je tedy potřeba daný flag
        /// nastavit na hodnotu, že jde o entitu k synchronizaci.
        /// </summary>
        /// <param name="entityId">ID entity, kterou chceme aktualizovat</param>
        Task<TEntity> UpdateSyncDateWhenFailedSendingToApiAsync(Guid entityId);


        /// <summary>
        /// Download-side counterpart of ReplaceAllEntitiesAsync. Rows replaced here come from the
        /// API, so they count as already synchronized rather than as local changes.
        /// </summary>
        Task ReplaceAllEntitiesWhenDownloadedFromApiAsync(IEnumerable<TEntity> entities, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Metoda, která slouží k odstranění záznamu entity v lokální tabulce,
        /// který nebyl nalezn v databázi.
        /// </summary>
        Task DeleteEntityAfterSynchronizationToApiAsync(TEntity entity, CancellationToken token = default(CancellationToken));



    }
}
