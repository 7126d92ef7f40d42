using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters
{
    /// <summary>
    /// Rozhraní pro cache, ve které jsou uloženy informace ohledně filtrů,
    /// které u uživatele definovali jednotlivé agendy
    /// </summary>
    public interface IAgendaFilterCache
    {
        /// <summary>
        /// Asynchronní metoda, která slouží k inicalizaci proměnné, která slouží 
        /// jak úložiště filtrů jednotlivých agend
        /// </summary>
        Task InitializeAgendaFilterByAgendaTypeDictionary();



        /// <summary>
        /// Metoda, která slouží k načtení filtru z cache, pokud je v ní uložen
        /// a v případě, že není v cache uložen, daná metoda ho načte z databáze
        /// </summary>
        /// <param name="agendaType">Agenda, u které chceme filtr načít</param>
        /// <returns>Načtený filtr</returns>
        TAgendaFilter GetAgendaFilterByAgendaType<TAgendaFilter>(FilterAgendaTypeEnum agendaType)
            where TAgendaFilter : IAgendaFilterModel;

        /// <summary>
        /// Metoda, která slouží k načtení filtru z cache
        /// </summary>
        /// <param name="agendaType">Agenda, u které chceme filtr načít</param>
        /// <returns>Načtený filtr</returns>
        TAgendaFilter GetCachedAgendaFilterByAgendaType<TAgendaFilter>(FilterAgendaTypeEnum agendaType)
            where TAgendaFilter : IAgendaFilterModel;

        /// <summary>
        /// Metoda, která slouží k aktualizaci filtru v cache,
        /// pokud filtr v cache je a v cache neexistuje,
        /// daná metoda filtr v cache přidá
        /// </summary>
        /// <param name="agendaType">Agenda, u které chceme filtr aktualizovat</param>
        /// <param name="filterModel">Filtr k aktualizaci</param>
        void UpdateAgendaFilter(FilterAgendaTypeEnum agendaType, IAgendaFilterModel filterModel);
    }
}
