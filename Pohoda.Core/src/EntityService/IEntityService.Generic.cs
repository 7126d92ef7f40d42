using Pohoda.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Rozhraní pro služby pro práci s entitami, které implementují IGuidSupport
    /// </summary>
    /// <typeparam name="TEntity">Typ entity</typeparam>
    public interface IEntityService<TEntity> : IEntityService, IRecordService<TEntity>
        where TEntity : IGuidSupport
    {
        /// <summary>
        /// Asynchronní metoda, která slouží k načtení entity i s vazbami úkloně podle zadaného ID entity
        /// </summary>
        /// <param name="entityId">ID entity, kterou chceme načíst</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Načtená entita s vazbami</returns>
        Task<TEntity> GetEntityWithChildrenAsync(Guid entityId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která synchronně načte záznam z tabulky s jejími podzáznamy.
        /// Existuje zde i async varianta dané metody, tato metoda je volatelná
        /// v synchronním kontextu, kde asynchronní kontext není možný.
        /// </summary>
        /// <param name="entityId">ID záznamu, kterého chceme načíst</param>
        /// <returns>Entita s načtenými vazbami</returns>
        TEntity GetEntityWithChildren(Guid entityId);


        /// <summary>
        /// Asynchronní metoda, která slouží k načtení entity
        /// podle zadaného ID entity
        /// </summary>
        /// <param name="entityId">ID entity, kterou chceme načíst</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Načtená entita</returns>
        Task<TEntity> GetEntityAsync(Guid entityId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která načte z databáze všechny záznamy podle zadaného seznamu ID entit
        /// </summary>
        /// <param name="entityIds">Seznam ID entit, které chceme načíst</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Načtený seznam entit</returns>
        Task<List<TEntity>> GetEntityListAsync(IEnumerable<Guid> entityIds, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Asynchronní metoda, která slouží k uložení entit do databáze a
        /// které pochází jakýmkolív způsobem, ale nepochází z API. Podmínkou
        /// pro uložení je, že daná entita
        /// je označena jako lokální (blueLight), vždy bude uložena. Pokud z API
        /// bude stažena entita, která má stejné ID jako lokální entita
        /// s flagem, že entita je zelená (greenLight), pak záznam uložen nebude,
        /// i když je v databázi.
        /// 
        /// </summary>
        /// <param name="entities">Seznam obsahující entity, které se mají uložit</param>
        Task InsertOrUpdateEntitiesAsync(IEnumerable<TEntity> entities, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k uložení daného záznamu i s vazbami,
        /// pokud daný záznam neexistuje v databázi, pak se záznam přidá a odvodí se, že entita je lokální (blueLight),
        /// pokud daný záznam existuje, aktualizuje se daný záznam a odvodí se, že
        /// entita je lokální (blueLight)
        /// </summary>
        /// <param name="entity">Entita, která bude uložena</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task InsertOrUpdateEntityWithChildrenAsync(TEntity entity, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k smazání entity podle jejího ID
        /// </summary>
        /// <param name="entityId">ID entity, kterou chceme smazat</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task DeleteEntityAsync(Guid entityId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metdoa, která slouží k smazání seznamu entit podle seznamu jejich
        /// ID.
        /// </summary>
        /// <param name="entityIds">ID entit, které chceme smazat</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task DeleteEntitiesAsync(IEnumerable<Guid> entityIds, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k nahrazení záznamů, pro specifoickou entitu lokálně.
        /// Před uložením se melže uložit pouze mazací element. Pokud je ID mazanácho elementu 
        /// totožné s ID elementu, který mám nahradit, ostatní elmenty ukládat nebudeme.
        /// </summary>
        /// <param name="entities">Elmenty k přidání</param>
        /// <param name="cancellationToken">Cancellation token pro asynchronní operace</param>
        /// <returns>Asynchronní task</returns>
        Task ReplaceAllEntitiesAsync(IEnumerable<TEntity> entities, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Metoda, která věrší k asynchronní ověření, jestli v databázi existuje entita
        /// s daným ID
        /// </summary>
        /// <param name="entityId">ID entity, která se hledá</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Pokud daný záznam existuje, metoda vrací true. Pokud záznam neexistuje,
        /// metoda vrací false</returns>
        Task<bool> ExistsAsync(Guid entityId,CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Metoda, která slouží k asynchronní odvození toho, jestli daná entita
        /// má nějakou vazbu na jiné entity. Metoda by měla být volná v situaci,
        /// kdy chceme např. ověřit, jestli je dané odvětví podřízeno nějakému
        /// ekonomickému doladu. Pokud vytvoříme nějakou kopii daného odvětví,
        /// nedává to z hlediska informace daného odvětví moc smysl, nicméně
        /// daný smysl začne dávat ve chvíli, kdy pro dané odvětví vytvoříme
        /// doklady, multidodací.
        /// </summary>
        /// <param name="entity">Entita, pro kterou chceme odvidět existenci jiných entit</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Pokud existují závislé entity k dané entitě, metoda vrací true.
        /// Pokud ne, vrací metoda false</returns>
        Task<bool> HasRelationToOtherEntitiesAsync(TEntity entity, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Metoda, která věrší k získání počtu entit v tabulce. Metoda je nyní jednoduchá,
        /// nicméně temto zpřístujní dotaz do některé služeb daného datového typu.
        /// </summary>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Počet entit v tabulce</returns>
        Task<int> GetAllEntityCountAsync(CancellationToken token = default(CancellationToken));
    }
}
