using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Rozhraní pro služby pro práci s entitami obecných položek
    /// </summary>
    /// <typeparam name="TListItem">Typ obecné položku</typeparam>
    public interface IGeneralListItemService<TListItem>
    {
        /// <summary>
        /// Asynchoronní metoda, která slouží k smazání všech záznamů v tabulce a k nahrazení
        /// záznamů s entitou definiovanou v parametru dané metody
        /// </summary>
        /// <param name="entities">Entity, které budou nahrazeny v tabulce namísto původních záznamů</param>
        /// <param name="cancellationToken">Cancellation token pro asynchronní operace</param>
        Task ReplaceAllAsync(IEnumerable<TListItem> entities, CancellationToken cancellationToken = default(CancellationToken));
    }
}
