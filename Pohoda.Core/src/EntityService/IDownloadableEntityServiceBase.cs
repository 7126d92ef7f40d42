using Pohoda.Core.DataModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Rozhraní pro služby týkající se entit, které mohou být stahovány z API
    /// </summary>
    /// <typeparam name="TEntity">Typ entity</typeparam>
    public interface IDownloadableEntityServiceBase<TEntity> : IEntityService<TEntity> 
        where TEntity : ISyncStatusSupport, IGuidSupport
    {
        /// <summary>
        /// Asynchronní metoda, která slouží k uložení entit do databáze a
        /// které pocházejí z API. Podmínkou pro uložení je, že danou entitu
        /// která je specifikována jako parametr, se neuloží, pokud je datum
        /// smazané z API starší než datum smazané v lokální databázi 
        /// (datum smazání je atribut v tabulce DeletedSyncElement). Pokud je datum
        /// smazané v API starší než datum smazané lokálně, daný záznam se nebude
        /// nikdy synchronizovat, protože se neví, v jakém stavu je záznam
        /// Pokud tato entita neexistuje v databázi, metoda ho uloží
        /// a označí za aktuálního.
        /// Pokud daná entita existuje v databázi, podmínka pro její uložení. Aby záznam byl
        /// uložen, je že datum posledního smazání@aktualizace v API je novější,
        /// než datum v lokální databázi.
        /// </summary>
        /// <param name="entities">Seznam obsahující entity, které se mají uložit</param>
        Task InsertOrUpdateEntitiesDownloadedFromApiAsync(IEnumerable<TEntity> entities);
    }
}
