/*
 * Finds the stored agenda filter entity for one agenda type and returns the first match, or null
 * when none exists.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.Repository;
using System.Linq;

namespace Pohoda.Core.Filters.Services
{
    public class AgendaFilterRepository : EntityRepositoryBase<AgendaFilter>
    {
        public AgendaFilter GetAgendaFilterByAgendaType(FilterAgendaTypeEnum type)
        {
            return GetQuery()
                .FirstOrDefault(x => x.AgendaType == type);
        }
    }
}
