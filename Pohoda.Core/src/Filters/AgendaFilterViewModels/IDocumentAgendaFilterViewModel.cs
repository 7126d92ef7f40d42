using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    /// <summary>
    /// Rozhraní pro view modely, které zadávají uživatele, aby jednotlivci n
    /// jednotlivých agend zadávaly filtry
    /// </summary>
    public interface IDocumentAgendaFilterViewModel
    {
        /// <summary>
        /// Asynchronní metoda, která slouží k aktualizaci rekapitulace 
        /// dokladu. Tato rekapitulace je zobrazena v odstavci scrollu
        /// na spodní části browseru a má ukázat na tyto informace.
        /// </summary>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task RecomputeSummary(CancellationToken token);
    }
}
