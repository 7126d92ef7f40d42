using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Filters.Providers
{
    /// <summary>
    /// Rozhraní, které je předkem pro zptístupňovací rozhraní pro
    /// spojení viewmodelu a filtru agendy
    /// </summary>
    public interface IAgendaFilterProvider<TFilterModel> where TFilterModel : IAgendaFilterModel, new()
    {
        /// <summary>
        /// Metoda, která slouží k nastavení toho, že filtr nemá nastavit stav filtru na jiný stav,
        /// než je neinicializován.To znamená, že dojde k tomu filtru se doplní informace, hodnota property
        /// získá v property AgendaFilterStatus hodnotu neinicalizováno a při aktualizaci
        /// neinicializovaného filtru nedojde k tomu, že filtru se hodnota do property AgendaFilterStatus
        /// doplní obsah filtru.
        /// </summary>
        IAgendaFilterProvider<TFilterModel> DoWithoutFilterStatus();

        /// <summary>
        /// Metoda, která slouží pro vytvoření výchozího filtru pro agendu na základě definovaném typu agendy v argumentu
        /// </summary>
        /// <param name="agendaType">Definicie typu agendy</param>
        TFilterModel CreateDefaultFilter(FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown);


        /// <summary>
        /// Metoda, která slouží k tomu, aby filtr uložen v parametru byl doplněn o další informace,
        /// které budou doplněny o informace v dané metodě
        /// </summary>
        /// <param name="filter">Filtr, který chceme doplnit informacemi</param>
        /// <returns>Filtr s doplněnými inforacemi</returns>
        TFilterModel EnsureFilterSectionsInitialized(TFilterModel filter);
    }
}
