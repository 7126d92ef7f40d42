/*
 * Keeps one record-count row per agenda type, holding a current and a maximum count. Every
 * operation finds that row by agenda type through one private lookup. InsertOrUpdateRecordCount
 * creates the row with a fresh Guid when the lookup finds nothing, and otherwise writes only when
 * a count has changed. Increment and decrement share one path that applies a delegate to the
 * stored current count and saves it. They do nothing while no row exists, so
 * InsertOrUpdateRecordCount must create the row first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Repository.Repositories
{
    public class AgendaRecordCountRepository : EntityRepositoryBase<AgendaRecordCount>
    {
        public AgendaRecordCount GetAgendaRecordCount(AgendaTypeEnum agendaType)
        {
            return GetAgendaRecordCountByAgendaType(agendaType);
        }

        public List<AgendaRecordCount> GetAllAgendaRecordCounts()
        {
            return GetQuery()
                .ToList();
        }

        public void InsertOrUpdateRecordCount(AgendaRecordCount agendaRecordCount)
        {
            var existingAgendaRecordCount = GetAgendaRecordCountByAgendaType(agendaRecordCount.AgendaType);

            if (existingAgendaRecordCount == null)
            {
                // The Guid is assigned here, so any Guid the caller set on a new row is replaced.
                agendaRecordCount.Guid = Guid.NewGuid();
                InsertEntity(agendaRecordCount);
                return;
            }

            // When both counts match, nothing is written; for example, stored 5/100 and incoming
            // 5/100 return here.
            if (existingAgendaRecordCount.CurrentCount == agendaRecordCount.CurrentCount
                && existingAgendaRecordCount.MaxCount == agendaRecordCount.MaxCount)
            {
                return;
            }

            // Only the two counts are copied onto the stored row, which keeps its own Guid and
            // other fields.
            existingAgendaRecordCount.CurrentCount = agendaRecordCount.CurrentCount;
            existingAgendaRecordCount.MaxCount = agendaRecordCount.MaxCount;

            UpdateEntity(existingAgendaRecordCount);
        }

        public void IncrementAgendaCurrentRecordCount(AgendaTypeEnum agendaType)
        {
            ModifyAgendaCurrentRecordCount(agendaType, c => c + 1);
        }

        public void DecrementAgendaCurrentRecordCount(AgendaTypeEnum agendaType)
        {
            ModifyAgendaCurrentRecordCount(agendaType, c => c - 1);
        }

        private void ModifyAgendaCurrentRecordCount(AgendaTypeEnum agendaType, Func<int, int> currentCountModifyAction)
        {
            var existingAgendaRecordCount = GetAgendaRecordCountByAgendaType(agendaType);

            // With no row for the agenda type, the change is dropped rather than creating a row.
            if (existingAgendaRecordCount == null || currentCountModifyAction == null)
            {
                return;
            }

            // For example, a stored count of 4 becomes 5 through increment or 3 through decrement.
            existingAgendaRecordCount.CurrentCount = currentCountModifyAction(existingAgendaRecordCount.CurrentCount);

            UpdateEntity(existingAgendaRecordCount);
        }

        private AgendaRecordCount GetAgendaRecordCountByAgendaType(AgendaTypeEnum agendaType)
        {
            return GetEntity(x => x.AgendaType == agendaType);
        }
    }
}
