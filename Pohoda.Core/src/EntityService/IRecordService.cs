using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Rozhraní pro služby pro práci records - reprezentandů záznamů v databázi
    /// </summary>
    /// <typeparam name="TRecord">Typ recordy</typeparam>
    public interface IRecordService<TRecord>
    {
        /// <summary>
        /// Asynchronní metoda, která slouží k načtení prvního záznamu, který vyhovuje
        /// lambda funkci definovaný v argumentu metody
        /// </summary>
        /// <param name="expression">Lambda funkce, na jejímž základě se bude načítat první záznám entity</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Proměnná reprezentující záznam entity z databáze</returns>
        Task<TRecord> GetEntityAsync(Expression<Func<TRecord, bool>> expression, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k načtení všech řádků v databázi, resp. v
        /// tabulce z dané databáze je určena touto továrnou
        /// </summary>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Seznam načtených entit</returns>
        Task<List<TRecord>> GetAllEntitiesAsync(CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Runs raw SQL against the table of TRecord and maps each row onto TRecord. Values belong
        /// in args as positional parameters, not concatenated into sql; args defaults to null when
        /// the query has no parameters.
        /// </summary>
        Task<List<TRecord>> QueryAsync(string sql, object[] args = null, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k uložení do tabulky databáze, přičemž
        /// pokud v tabulce neexistuje daný záznam, daný záznam se uloží jako nový a pokud záznam
        /// existuje, daný záznam se aktualizuje.
        /// </summary>
        /// <param name="entity">Entita, kterou chceme uložit do tabulky</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task InsertOrUpdateEntityAsync(TRecord entity, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k doplnění záznamu entity do tabulky v databázi
        /// </summary>
        /// <param name="entity">Záznam entity k doplnění do tabulky</param>
        Task InsertEntityAsync(TRecord entity, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k doplnění seznamu záznamů entity v tabulky
        /// v databázi
        /// </summary>
        /// <param name="entities">Seznam záznamů k uložení v tabulce v databázi</param>
        Task InsertEntitiesAsync(IEnumerable<TRecord> entities, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k aktualizaci záznamu v tabulce v databázi
        /// </summary>
        /// <param name="entity">Entita k aktualizaci</param>
        Task UpdateEntityAsync(TRecord entity, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Asynchronní metoda, která slouží k odstranění dané entity v tabulce v databázi
        /// </summary>
        /// <param name="entity">Entita, která se má odstranit v databázi</param>
        Task DeleteEntityAsync(TRecord entity, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k odstranění seznamu entit v tabulce z databáze
        /// </summary>
        /// <param name="entities">Seznam entit k odstranění</param>
        Task DeleteEntitiesAsync(IEnumerable<TRecord> entities, CancellationToken token = default(CancellationToken));
    }
}
