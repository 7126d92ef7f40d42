using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Rozhraní pro služby pro práci s filtrovatelnými entitami v agenděch - tato rozhraní má například
    /// v sobě metodu pro načtení entit podle filtrů asynchroním způsobem
    /// </summary>
    /// <typeparam name="TEntity">Typ entity</typeparam>
    public interface IFilterableEntityService<TEntity> : ISyncableEntityService<TEntity>
        where TEntity : ISyncableEntity
    {
        /// <summary>
        /// Metoda, která slouží k asynchronním načtreí entit, které 
        /// odpovídají filtrům definovaném ve filtru, který je 
        /// definován v parametru metody.
        /// </summary>
        /// <param name="agendaFilterModel">Filtr, podle kterého se mají načíst entity</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Seznam entit, které odpovídají filtru</returns>
        Task<List<TEntity>> LoadGridDataAsync(IAgendaFilterModel agendaFilterModel, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Metoda, která slouží k doplnění dat do seznamu a
        /// tyto vázaná data se načtou z druhé databáze.
        /// </summary>
        /// <param name="entityList">Seznam entit k doplnění</param>
        void LoadAdditionalDataForGrid(List<TEntity> entityList);
    }
}
