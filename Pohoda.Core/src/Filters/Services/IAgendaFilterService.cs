/*
 * Loads and stores agenda filters keyed by a filter agenda type; both operations are asynchronous
 * and take an optional cancellation token.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.Services
{
    public interface IAgendaFilterService
    {
        Task<IAgendaFilterModel> GetAgendaFilterByAgendaType(FilterAgendaTypeEnum type, CancellationToken token = default(CancellationToken));
    }

    /// <summary>
    /// Typed variant that adds saving a specific filter model while still exposing the untyped
    /// lookup.
    /// </summary>
    public interface IAgendaFilterService<TAgendaFilter> : IAgendaFilterService where
        TAgendaFilter : IAgendaFilterModel
    {
        Task InsertOrUpdateAgendaFilter(TAgendaFilter agendaFilter, FilterAgendaTypeEnum type,
            CancellationToken token = default(CancellationToken));
    }
}
