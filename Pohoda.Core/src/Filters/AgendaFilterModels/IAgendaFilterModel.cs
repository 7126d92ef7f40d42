namespace Pohoda.Core.Filters.AgendaFilterModels
{
    /// <summary>
    /// Rozhraní pro filtry jednotlivců agend
    /// </summary>
    public interface IAgendaFilterModel
    {
        /// <summary>
        /// Stav inicializace filtru
        /// </summary>
        AgendaFilterStatusEnum AgendaFilterStatus { get; set; }

        /// <summary>
        /// Definice toho, jak jsou stránkovány strany v každém agendě
        /// </summary>
        PagingInfo PagingInfo { get; set; }
    }
}
